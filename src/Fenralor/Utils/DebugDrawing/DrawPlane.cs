/*
 * Draws a square patch of a Plane around a chosen world position, with both diagonals and a ray
 * along the normal. The plane's own distance is not used for placement.
 */
namespace Fenralor.Utils.DebugDrawing
{
	using UnityEngine;

	public static class DrawPlane
	{
		public static void Draw(Plane plane, float size, Vector3 worldPosition, Color color, Color normalColor, float duration)
		{
			Vector3 direction;

			// The cross product with forward is zero when the normal is parallel to forward, so
			// those normals use up instead. Either result lies in the plane and is scaled to size.
			if (plane.normal.normalized != Vector3.forward && plane.normal.normalized != Vector3.back)
			{
				direction = Vector3.Cross(plane.normal, Vector3.forward).normalized * size;
			}
			else
			{
				direction = Vector3.Cross(plane.normal, Vector3.up).normalized * size;
			}

			// Rotating by 45 degrees, then by another 90 degrees about the normal, gives two
			// perpendicular half-diagonals of length size. Their four endpoints form the square.
			direction = Quaternion.AngleAxis(45, plane.normal) * direction;
			var e1 = worldPosition + direction;
			var e2 = worldPosition - direction;

			direction = Quaternion.AngleAxis(90, plane.normal) * direction;
			var e3 = worldPosition + direction;
			var e4 = worldPosition - direction;

			Debug.DrawLine(e1, e2, color, duration);
			Debug.DrawLine(e3, e4, color, duration);
			Debug.DrawLine(e1, e3, color, duration);
			Debug.DrawLine(e3, e2, color, duration);
			Debug.DrawLine(e2, e4, color, duration); // draw clock wise
			Debug.DrawLine(e4, e1, color, duration);
			Debug.DrawRay(worldPosition, plane.normal, normalColor, duration);
		}	
	}
}
