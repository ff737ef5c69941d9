/*
 * A fixed metal puzzle element that blocks movement, can be linked, is walkable with an upward
 * normal, and carries an electrified flag. Its surface height, pip and forward all come from the
 * serialized surfacePoint, and its box is read live from the BoxCollider.
 */
using UnityEngine;

namespace Game
{
	public class MetalObstacle : PuzzleElement, ISurface, IIrregularShape, IElectrifiable, IConductible
	{
		[SerializeField]
		protected BoxCollider bounds;
		[SerializeField]
		private Transform surfacePoint;

		[SerializeField]
		private SurfaceIdentifiers surfaceType;

		public override Transform PipTransform => surfacePoint;

		public override float SurfaceHeight
		{
			get { return surfacePoint.position.y; }
		}

		public override bool IsLinkable
		{
			get { return true; }
		}

		public override bool IsBlocking
		{
			get { return true; }
		}

		public Vector3 Normal
		{
			get { return Vector3.up; }
		}

		public bool IsWalkable
		{
			get { return true; }
		}

		public override Vector3 Forward
		{
			get { return surfacePoint.forward; }
		}

		public Bounds CurrentBox
		{
			get { return bounds.bounds; }
		}

		public bool Electrified { get; set; }

		public SurfaceIdentifiers SurfaceIdentifier
		{
			get { return surfaceType; }
		}

		/// <summary>
		/// Snaps the base transform onto the node's surface position.
		/// </summary>
		public void SetCurrentNode(Node node, bool updateMomentum = true, bool updatePosition = true)
		{
			BaseTransform.position = node.SurfacePosition;
		}
	}
}
