/*
 * Outlines an axis-aligned Bounds as a wireframe box using timed Debug.DrawLine calls.
 */
namespace Fenralor.Utils.DebugDrawing
{
    using UnityEngine;

    /// <summary>
    /// Draws a bounds box in the game window (Not the scene window). Does not draw diagonal lines to fill out the box.
    /// </summary>
    public static class DrawBounds
    {
        public static void Draw(Bounds bound, Color color, float duration)
        {
			// Each corner is the center plus or minus the extents on each axis. "Forward" is the
			// -z face and "back" is the +z face. For example, bounds centered at the origin with
			// extents (1,2,3) give forwardBottomLeft (-1,-2,-3) and backTopRight (1,2,3).
			var forwardBottomLeft = bound.center + new Vector3(-bound.extents.x, -bound.extents.y, -bound.extents.z);
			var forwardBottomRight = bound.center + new Vector3(bound.extents.x, -bound.extents.y, -bound.extents.z);
			var backBottomLeft = bound.center + new Vector3(-bound.extents.x, -bound.extents.y, bound.extents.z);
			var backBottomRight = bound.center + new Vector3(bound.extents.x, -bound.extents.y, bound.extents.z);
			var backTopRight = bound.center + new Vector3(bound.extents.x, bound.extents.y, bound.extents.z);
			var forwardTopRight = bound.center + new Vector3(bound.extents.x, bound.extents.y, -bound.extents.z);
            var backTopLeft = bound.center + new Vector3(-bound.extents.x, bound.extents.y, bound.extents.z);
            var forwardTopLeft = bound.center + new Vector3(-bound.extents.x, bound.extents.y, -bound.extents.z);

			Debug.DrawLine(forwardBottomLeft, forwardBottomRight, color, duration);
			Debug.DrawLine(forwardBottomRight, forwardTopRight, color, duration);
			Debug.DrawLine(forwardTopRight, forwardTopLeft, color, duration);
			Debug.DrawLine(forwardTopLeft, forwardBottomLeft, color, duration); // clock wise front

			// These three calls cover the right-side edges and the bottom-right to top-right edge
			// of the back face. backTopRight to forwardTopRight closes the top-right edge, so it
			// is not drawn again later.
			Debug.DrawLine(forwardBottomRight, backBottomRight, color, duration);
            Debug.DrawLine(backBottomRight, backTopRight, color, duration);
			Debug.DrawLine(backTopRight, forwardTopRight, color, duration);
			// Together with the line above, these three calls finish the back face. The shared
			// backBottomRight to backTopRight edge was already drawn, so the back face needs only
			// three more lines.
			Debug.DrawLine(backTopRight, backTopLeft, color, duration);
            Debug.DrawLine(backTopLeft, backBottomLeft, color, duration);
			Debug.DrawLine(backBottomLeft, backBottomRight, color, duration); //clock wise back

			// The two remaining left-side edges join the front and back faces, which brings the
			// total to all twelve box edges with none repeated.
			Debug.DrawLine(forwardBottomLeft, backBottomLeft, color, duration);
			Debug.DrawLine(backTopLeft, forwardTopLeft, color, duration);
        }
    }
}
