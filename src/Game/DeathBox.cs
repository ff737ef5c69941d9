/*
 * A non-linkable element exposing the world bounds of its assigned BoxCollider.
 */
using UnityEngine;

namespace Game
{
	public class DeathBox : PuzzleElement, IDeathBox, IPuzzleObjectProperty
	{
		[SerializeField] private BoxCollider bounds;

		public override bool IsLinkable { get { return false; } }

		public Bounds BoundingBox { get { return bounds.bounds; } }
	}
}
