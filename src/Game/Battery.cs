/*
 * Marks a MetalBox as a charger puzzle object; it adds no members of its own.
 */
using UnityEngine;

namespace Game
{
	public class Battery : MetalBox, ICharger, IPuzzleObjectProperty
	{
	}
}
