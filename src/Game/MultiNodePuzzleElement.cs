using UnityEngine;

namespace Game
{
	public abstract class MultiNodePuzzleElement : PuzzleElement
	{
		[SerializeField]
		protected BoxCollider bounds;

		protected Bounds? cachedBounds;

		/// <summary>
		/// The bounds are read once and cached, so later moves of the collider are not reflected.
		/// </summary>
		public Bounds BoundingBox
		{
			get
			{
				if (cachedBounds == null)
				{
					cachedBounds = bounds.bounds;
				}
				return cachedBounds.Value;
			}
		}

		/// <summary>
		/// Returns wether this element needs an OverlapBox test in order to determine it's active state.
		///
		/// Certain puzzle elements, like the HeatSource, might not require it.
		/// </summary>
		public virtual bool NeedsOverlapTest
		{
			get { return true; }
		}
	}
}
