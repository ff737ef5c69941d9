/*
 * Capability queries on puzzle elements: each checks for an interface or type and, where there is
 * a flag, reads it, returning false when the element lacks the interface. The animation helper
 * picks between two hashes from how a direction lines up with an irregular element's forward.
 */
using Swizzle;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Public interface for important interaction between puzzle elements.
	/// </summary>
	public static class PuzzleElementExtensions
	{
		public static bool IsFloatable(this PuzzleElement element)
		{
			return element is IFloatable;
		}

		public static bool IsFloating(this PuzzleElement element)
		{
			return element.IsFloatable() && (element as IFloatable).IsFloating;
		}

		public static bool IsWalkable(this PuzzleElement element)
		{
			return element is ISurface && (element as ISurface).IsWalkable;
		}

		public static bool IsSwimmable(this PuzzleElement element)
		{
			return element is ISwimmable && (element as ISwimmable).IsSwimmable;
		}

		public static bool IsHeatSource(this PuzzleElement element)
		{
			return element is IHeatSource;
		}

		public static bool IsElectrifiable(this PuzzleElement element)
		{
			return element is IElectrifiable;
		}

		public static bool IsElectrified(this PuzzleElement element)
		{
			return element.IsElectrifiable() && (element as IElectrifiable).Electrified;
		}

		public static bool SwitchableSwitchedOn(this PuzzleElement element)
		{
			return element is ISwitchable && (element as ISwitchable).IsOn;
		}

		public static bool IsAflame(this PuzzleElement element)
		{
			return element is IFlammable && (element as IFlammable).IsAflame;
		}

		public static bool IsSlippery(this PuzzleElement element)
		{
			return element is ISlippery && (element as ISlippery).IsSlippery;
		}

		public static bool IsPlank(this PuzzleElement element)
		{
			return element is Plank;
		}

		public static bool IsIrregularShape(this PuzzleElement element)
		{
			return element is IIrregularShape;
		}

		public static int PickOrientationBasedAnimationHash(this PuzzleElement element, Vector3 direction,
			int sameDirectionHash, int perpendicularHash, out bool opposingDirection)
		{
			// Elements that are not irregular shapes always use the same-direction hash and never
			// report opposing.
			if (!element.IsIrregularShape())
			{
				opposingDirection = false;
				return sameDirectionHash;
			}

			direction = direction.xoz();
			direction = direction.normalized;
			Vector3 elementForward = (element as IIrregularShape).Forward;
			float dot = Vector3.Dot(direction, elementForward);
			// A dot above 0.7 in magnitude, within about 46 degrees of forward or back, counts as
			// along the element; a negative dot means moving against its forward.
			if (Mathf.Abs(dot) > 0.7f)
			{
				opposingDirection = dot < 0;
				return sameDirectionHash;
			}

			// Otherwise the side is judged against forward crossed with up; with forward (0,0,1)
			// that axis is (-1,0,0), so direction (1,0,0) returns the perpendicular hash with
			// opposing true.
			Vector3 sideAxis = Vector3.Cross(elementForward, Vector3.up);
			dot = Vector3.Dot(direction, sideAxis);
			opposingDirection = dot < 0;
			return perpendicularHash;
		}
	}
}
