/*
 * Defines an axis-aligned box at the object's position plus an offset, fixed when Start runs. The
 * shared BoundsTriggerService polls this box with each tracked object. On each poll, the object's
 * position is compared with the box, and OnBoundsTriggerEnter or OnBoundsTriggerExit is sent to
 * components on the same object when the object crosses in or out.
 */
using Fenralor.Utils.Services;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class BoundsTrigger : MonoBehaviour
    {
        [SerializeField] private Vector3 offset = Vector3.zero;
        [SerializeField] private Vector3 size = Vector3.one;
		[SerializeField] private bool consumeOnTrigger;
        private Bounds bounds;
        private Dictionary<GameObject, bool> containingObjects = new Dictionary<GameObject, bool>();
		private bool consumed;
        private BoundsTriggerService boundsTriggerService;

        protected void Awake()
        {
            boundsTriggerService = GlobalServiceLocator.Instance.Get<BoundsTriggerService>();
        }

		protected void Start()
		{
			// The box is computed once here, so moving the object afterwards does not move it,
			// while the gizmo drawn below follows the transform.
			bounds = new Bounds(this.transform.position + offset, size);
			boundsTriggerService.RegisterTrigger(this);
		}

		protected void OnDestroy()
		{
			boundsTriggerService.UnregisterTrigger(this);
		}

		/// <summary>
		/// Unregistering here stops the service from polling this trigger while it is disabled.
		/// </summary>
		protected void OnDisable()
		{
			boundsTriggerService.UnregisterTrigger(this);
		}

        public bool Contains(Vector3 position)
        {
            return bounds.Contains(position);
        }

		/// <summary>
		/// Each object inside is kept in the dictionary, so enter and exit messages fire once per
		/// crossing rather than on every poll.
		/// </summary>
		public bool Contains(GameObject go)
		{
			if (consumeOnTrigger && consumed)
			{
				return false;
			}

			bool isInside = bounds.Contains(go.transform.position);

			if (isInside && !containingObjects.ContainsKey(go))
			{
				containingObjects.Add(go, isInside);
				SendMessage("OnBoundsTriggerEnter", go, SendMessageOptions.DontRequireReceiver);

				if (consumeOnTrigger && !consumed)
				{
					consumed = true;
					// Destroy(this) removes only this component, not its game object, and takes
					// effect at the end of the frame; the consumed flag makes any calls made
					// before then return false.
					Destroy(this);
				}
			}
			else if (!isInside && containingObjects.ContainsKey(go))
			{
				containingObjects.Remove(go);
				SendMessage("OnBoundsTriggerExit", go, SendMessageOptions.DontRequireReceiver);
			}

			return isInside;
		}

		protected void OnDrawGizmosSelected()
		{
			Gizmos.color = Color.green;
			Gizmos.DrawWireCube(this.transform.position + offset, size);
		}
    }
}
