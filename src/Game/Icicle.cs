/*
 * Icicle that blocks the way while whole and becomes walkable once broken or melted. Hit forwards
 * to Break, Melt sets both molten and broken, and each change reapplies which of the three
 * graphics is active. Its surface height drops from surfacePoint to the base position after either
 * change, and the hit AnimatorWrapper is built on first access.
 */
using UnityEngine;
using Fenralor.Utils.Actors;
using Fenralor.Utils.Animations;
using Fenralor.Utils;
using Fenralor.Utils.Services;

namespace Game
{
    public class Icicle : Surface, IBreakable, IHittable, IMeltable, IPuzzleObjectProperty
    {
        #region Serialized Fields
        [SerializeField] private Transform graphic;
        [SerializeField] private GameObject graphic_whole;
        [SerializeField] private GameObject graphic_broken;
        [SerializeField] private GameObject graphic_molten;

        [SerializeField] private Animator hitAnimator;
        [SerializeField] private Transform surfacePoint;
		#endregion

		#region Private Fields
		private AnimatorWrapper animatorWrapper;
		#endregion
		#region Properties
		public bool IsMolten { get; private set; }

        public override bool IsLinkable
        {
            get
            {
                return true;
            }
        }
        
        public override bool IsBlocking
		{
			get
			{
				return !IsBroken && !IsMolten;
			}
		}

        public override bool IsWalkable
        {
            get
            {
                return IsBroken || IsMolten;
            }
        }

        public override Vector3 Forward
        {
            get
            {
                return surfacePoint.forward;
            }
        }

		public bool CanBeHit
		{
			get
			{
				return !IsBroken && !IsMolten;
			}
		}

        public bool IsBroken { get; set; }

		public Transform GizmoRoot { get { return transform; } }

		public Vector3 GizmoPosition() //This is such a dirty solution :D
		{
			return GizmoRoot.position;
		}

		public Vector3 GizmoForward()
		{
			return GizmoRoot.forward;
		}

		/// <summary>
		/// Built lazily on first read, so hitAnimator only has to be assigned before something asks
		/// for the wrapper.
		/// </summary>
		public AnimatorWrapper AnimatorWrapper { get { return animatorWrapper ?? (animatorWrapper = new AnimatorWrapper(hitAnimator)); } }

		public override float SurfaceHeight
		{
			get
			{
				// E.g. with surfacePoint at y 1.2 and the base at y 0, the height reads 1.2 until
				// broken or melted, then 0.
				return (IsMolten || IsBroken) ? BasePosition.y : surfacePoint.position.y;
			}
		}
		#endregion

		#region Public methods

		public void Hit(Node hitter)
        {
            Break(hitter);
        }

        public void Break(Node breaker)
        {
            IsBroken = true;
            UpdateGraphics();
        }

        public void Melt(Node melter)
        {
            IsMolten = true;
            // Molten also counts as broken, so IsBroken alone tells whether the icicle is out of
            // the way.
            IsBroken = true;
            UpdateGraphics();
        }

        #endregion
        #region Private Methods

        protected override void Awake()
        {
            base.Awake();
            UpdateGraphics();
        }

        private void UpdateGraphics()
        {
            // Exactly one graphic is active in any state: whole when no flag is set, broken when
            // only broken, molten whenever molten; all three must be assigned.
            graphic_whole.SetActive(!IsBroken && !IsMolten);
            graphic_broken.SetActive(IsBroken && !IsMolten);
            graphic_molten.SetActive(IsMolten);
        }
        #endregion
    }
}
