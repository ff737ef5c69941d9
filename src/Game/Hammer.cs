/*
 * Collectible hammer that swaps from unbroken to broken graphics when collected and remembers
 * whether it has ever been picked up. After the first collection its approach becomes straight
 * down and its gizmo moves to just above its own position; before that both come from
 * interactionPosition. Highlight calls pass through to the assigned controller.
 */
using UnityEngine;
using Fenralor.Utils.Animations;
using Fenralor.Utils;
using Fenralor.Utils.Services;
using Fenralor.Utils.Cutscene;
using Fenralor.Utils.Events;


namespace Game
{
    public class Hammer : PuzzleElement, ICollectible
    {
        private const float DROPPED_GIZMO_HEIGHT = 0.01f;

		bool isCollected;
		
		[SerializeField] private Transform hammerItem;

        [SerializeField] private GameObject brokenGraphics;
        [SerializeField] private GameObject unbrokenGraphics;

        [SerializeField] private Transform interactionPosition;

        [SerializeField] private HighlightController highlight;

		private Transform startParent;
        private bool hasBeenDropped;
		#region Properties
		public override bool IsLinkable
		{
			get
			{
				return false;
			}
		}
        
		public bool IsCollected
        {
            get
            {
				return isCollected;
            }
            set
            {
				isCollected = value;
                if (value)
                {
                    // hasBeenDropped is only ever set here, never cleared, so setting IsCollected
                    // back to false keeps the dropped approach.
                    hasBeenDropped = true;
                }
            }
        }

        public Transform CollectibleGraphic { get { return hammerItem; } }

        public Vector3 ApproachVector
        {
            get
            {
                if (hasBeenDropped)
                {
                    return Vector3.down;
                }
                else
                {
                    // Points from the interaction position towards the hammer base, e.g.
                    // interaction at (0,0,1) and base at the origin gives (0,0,-1).
                    return (baseTransform.position - interactionPosition.position).normalized;
                }
            }
        }

        public Vector3 GizmoPosition() //This is such a dirty solution :D
        {
            if (!hasBeenDropped)
                return interactionPosition.position;
            else
                return transform.position + Vector3.up * DROPPED_GIZMO_HEIGHT;
        }

        public Vector3 GizmoForward()
        {
            // Not normalized: before the first collection its length is the distance to
            // interactionPosition, afterwards it is 0.01 straight up.
            return (GizmoPosition() - transform.position);
        }

        public IHighlightController Highlight { get { return highlight; } }

        #endregion
       
        #region Public methods

        public void SetHighlightActive()
        {
            Highlight.SetHighlightLevel(HighlightLevel.Medium);
        }

        public void SetHighlightInactive()
        {
            Highlight.SetHighlightLevel(HighlightLevel.Off);
        }

        public void CollectEffects()
		{
            // When the broken graphics are already showing nothing changes, so the swap happens
            // only once.
            if (brokenGraphics != null && brokenGraphics.activeSelf)
			{
			}
			else
			{
				if (brokenGraphics != null)
					brokenGraphics.SetActive(true);
				if (unbrokenGraphics != null)
					unbrokenGraphics.SetActive(false);
			}
		}
        #endregion

        #region Editor
        void OnDrawGizmos()
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawSphere(interactionPosition.position, 0.05f);
            Gizmos.DrawLine(interactionPosition.position, transform.position);
            Gizmos.color = Color.white;
        }

        #endregion
    }
}
