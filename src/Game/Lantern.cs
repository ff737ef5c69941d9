/*
 * Collectible lantern that is also a heat source, starting inactive, and that can be broken. Awake
 * caches the shader property ID for "_ShimmerSpeed"; Consume marks the lantern depleted, hides the
 * glow and sets that shader value to zero on the graphic's material. Its approach direction
 * ignores height, and the gizmo helpers read from gizmoTransform.
 */
using UnityEngine;
using Fenralor.Utils.Animations;
using Fenralor.Utils;
using Fenralor.Utils.Cutscene;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using Swizzle;
namespace Game
{
    public class Lantern : PuzzleElement, ICollectible, IHeatSource, IBreakable
    {
        [SerializeField] private Transform graphic;
        [SerializeField] private Transform gizmoTransform; //Dirty, just like everything around here
        [SerializeField] private Transform interactionPosition;
        [SerializeField] private GameObject glowEffect;

        private int SHIMMER_HASH;

        private IHighlightController highlight;

        #region Properties
        public override bool IsLinkable
        {
            get
            {
                return false;
            }
        }

        public bool IsCollected { get; set; }
        public bool IsBroken { get; private set; }
        public Transform CollectibleGraphic { get { return graphic; } }

        public Vector3 GizmoPosition() //This is such a dirty solution :D
        {
            return gizmoTransform.position;
        }

        public Vector3 GizmoForward()
        {
            {
                return gizmoTransform.forward;
            }
        }

		
        public bool Depleted { get; set; }
		public bool RemoveWhenDepleted { get { return true; } }

		public bool IsActive { get; set; }
		public bool StartActive { get { return false; } }

        public Vector3 ApproachVector
        {
            get
            {
                // xoz drops the vertical part before normalizing, so e.g. base (0,2,0) and
                // interaction (0,0,1) give (0,0,-1).
                return (baseTransform.position - interactionPosition.position).xoz().normalized;
            }
        }
		#endregion

		#region Overrides

		protected override void Awake()
		{
			base.Awake();

			// Cached once here; DisableInteraction relies on it, so Consume must not run before
			// Awake.
			SHIMMER_HASH = Shader.PropertyToID("_ShimmerSpeed");
		}

		#endregion
		#region Public Methods
		
		public void CollectEffects()
        {
		}

        public void Break(Node breaker)
        {
            // Only sets the flag; graphics and heat state stay as they are.
            IsBroken = true;
        }

		public void Consume()
		{
			Depleted = true;
            if (glowEffect != null)
            {
                glowEffect.SetActive(false);
            }
			DisableInteraction();
		}

		#endregion
		#region Private Methods

		private void DisableInteraction()
		{
			if (graphic != null)
			{
				// Reading .material on the renderer gives this lantern its own material instance,
				// so other objects sharing the material keep their shimmer; graphic needs a
				// MeshRenderer.
				graphic.GetComponent<MeshRenderer>().material.SetFloat(SHIMMER_HASH, 0);
			}
		}
		#endregion

        #region Editor
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawSphere(interactionPosition.position, 0.05f);
            Gizmos.DrawLine(interactionPosition.position, transform.position);
            Gizmos.color = Color.white;
        }
        #endregion
    }
}
