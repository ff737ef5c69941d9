/*
 * Makes UI raycasts pass through this object by rejecting every hit location.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Fenralor.Utils.uGUI
{
	public class GraphicIgnoreRaycast : MonoBehaviour, ICanvasRaycastFilter {
		public bool IsRaycastLocationValid( Vector2 screenPoint, Camera eventCamera ) {
			return false;
		}
	}
}
