/*
 * Laser emitter keyed by colour ID whose on state drives an animator and whose beam length is
 * fitted to the nearest blocker. GetCurrentBox stretches the beam effect along z, places the end
 * point and returns a bounding box around the beam for callers to test against. When the laser is
 * off it returns an empty box far away.
 */
using UnityEngine;
using Fenralor.Utils.Animations;
using Fenralor.Utils;
using Fenralor.Utils.Cutscene;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
namespace Game
{
    public class Laser : PuzzleElement, ISwitchable, IDeadlyLaser
    {
        [SerializeField] private ColorID id;
        [SerializeField] private Animator animator;
		[SerializeField] private Transform laserFX;
		[SerializeField] private Transform laserEndPoint;

        private bool isOn;

        #region Properties
        public override bool IsLinkable
        {
            get
            {
                return false;
            }
        }

		public override bool IsBlocking
		{
			get
			{
				return true;
			}
		}

		public ColorID ID { get { return id; } }

        public IAnimator Animator
        {
            get
            {
                return null;
            }
        }

		public Vector3 SourcePoint { get { return laserFX.position; } }
        public Vector3 Direction { get { return laserFX.forward; } }

		public bool IsOn
        {
            get
            {
                return isOn;
            }
            set
            {
                isOn = value;
                animator.SetBool("open", isOn);
                animator.SetBool("initialized", true);
            }
        }
		#endregion 
		#region Public methods
		public Bounds GetCurrentBox(Node nearestBlocker)
		{
			if (!IsOn)
				return new Bounds(Vector3.one * 1000, Vector3.zero);

			float distance;// Max distance to search laser beams
			// Without a blocker the beam reaches 20 units; otherwise it runs to the blocker's
			// position, e.g. a blocker 6 units away gives 6.
			if (nearestBlocker == null)
				distance = 20;
			else
				distance = (nearestBlocker.Position - SourcePoint).magnitude;
            
			// Blockers that report no usable normal shorten the beam by 0.5, so 6 becomes 5.5.
			if (nearestBlocker != null && nearestBlocker.SourceElement is ILaserBlocker && !(nearestBlocker.SourceElement as ILaserBlocker).UseNormal)
            {
                distance -= 0.5f; //shorten the laser beams by half wall size because they dont have normals
            }

			var laserScale = this.laserFX.localScale;
			// The effect's z scale equals the beam length.
			laserScale.z = distance;
            laserFX.localScale = laserScale;

			this.laserEndPoint.position = SourcePoint + Forward * distance;

			// The box starts 0.2 above the source and grows to the beam end, 0.5 below the source
			// and 0.25 to each side perpendicular to the beam.
			Bounds gotBounds = new Bounds(SourcePoint + Vector3.up * 0.1f * 2f, Vector3.zero);
			gotBounds.Encapsulate(SourcePoint + Direction * distance);
			gotBounds.Encapsulate(SourcePoint - Vector3.up * 1f * 0.5f);
			Vector3 perpendicular = Vector3.Cross(Vector3.up, this.Direction).normalized;
			gotBounds.Encapsulate(SourcePoint - perpendicular * 1f * 0.25f);
			gotBounds.Encapsulate(SourcePoint + perpendicular * 1f * 0.25f);
            gotBounds.DrawInDebug(Color.red, 10f);
			return gotBounds;
		}
		#endregion
	}
}
