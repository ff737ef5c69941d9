/*
 * A walkable surface that can be collected; once IsCollected is set it stops being walkable,
 * linkable and blocking, since all three follow IsWalkable. The approach vector and gizmo position
 * also switch on IsWalkable, using interactionPosition as the reference point.
 */
using UnityEngine;

namespace Game
{
	public class Plank : Surface, ICollectible, IHighlighted, IGizmo
	{
		[SerializeField]
		private Transform plankItem;
		[SerializeField]
		private Transform interactionPosition;

		private bool isCollected;

		public override bool IsLinkable
		{
			get
			{
				return IsWalkable;
			}
		}

		public bool IsCollected
		{
			get { return isCollected; }
			set { isCollected = value; }
		}

		public Transform CollectibleGraphic
		{
			get
			{
				return plankItem;
			}
		}

		public override bool IsWalkable
		{
			get { return base.IsWalkable && !isCollected; }
		}

		public override bool IsBlocking
		{
			get { return IsWalkable; }
		}

		public Vector3 ApproachVector
		{
			get
			{
				if (IsWalkable)
				{
					return baseTransform.forward;
				}
				// When not walkable, points from interactionPosition toward the plank's base.
				return (baseTransform.position - interactionPosition.position).normalized;
			}
		}

		public Vector3 GizmoPosition()
		{
			if (!IsWalkable)
			{
				return interactionPosition.position;
			}
			// While walkable, the gizmo sits straight above the plank at a height equal to its
			// distance to interactionPosition, e.g. 0.5 units away gives 0.5 units up.
			return this.transform.position + Vector3.up * (interactionPosition.position - this.transform.position).magnitude;
		}

		public Vector3 GizmoForward()
		{
			// Not normalized; its length equals the plank's distance to interactionPosition in
			// both cases.
			return GizmoPosition() - this.transform.position;
		}
		#region Highlight

		public IHighlightController Highlight { get; private set; }

		public void SetHighlightActive()
		{
			Highlight = Highlight ?? GetComponent<IHighlightController>();
			Highlight.SetHighlightLevel(HighlightLevel.Medium);
		}

		public void SetHighlightInactive()
		{
			Highlight = Highlight ?? GetComponent<IHighlightController>();
			Highlight.SetHighlightLevel(HighlightLevel.Off);
		}
		#endregion
		public void CollectEffects()
		{}

		private void OnDrawGizmos()
		{
			Gizmos.color = Color.blue;
			Gizmos.DrawSphere(interactionPosition.position, 0.05f);
            Gizmos.DrawLine(interactionPosition.position, this.transform.position);
            Gizmos.color = Color.white;
		}
	}
}
