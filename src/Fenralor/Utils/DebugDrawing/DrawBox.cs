/*
 * Draws rotated wireframe boxes with Debug.DrawLine: 2D rectangles, 3D boxes from center,
 * half-size and rotation, and outlines of BoxCollider2D and BoxCollider components. The collider
 * and center/half-size overloads compute the corner positions, then pass them to the lower-level
 * overloads that emit the lines.
 */
namespace Fenralor.Utils.DebugDrawing
{
	using UnityEngine;

	public static class DrawBox
	{
		/// <summary>
		/// Angle is in degrees and turns the rectangle about the z axis, so it lies in the XY
		/// plane.
		/// </summary>
		public static void Draw(Vector2 center, Vector2 halfSize, float angle, Color color, float duration)
		{
			var rotation = Quaternion.AngleAxis(angle, Vector3.forward);
			// Each corner is rotated about the local origin before being offset by center, so the
			// box spins around its own center. For example, with halfSize (1,0.5) and angle 90, p1
			// (-1,-0.5) becomes (0.5,-1) before center is added.
			var p1 = (Vector2)(rotation * new Vector2(-halfSize.x, -halfSize.y));
			p1 += center;
			var p2 = (Vector2)(rotation * new Vector2(halfSize.x, -halfSize.y));
			p2 += center;
			var p3 = (Vector2)(rotation * new Vector2(halfSize.x, halfSize.y));
			p3 += center;
			var p4 = (Vector2)(rotation * new Vector2(-halfSize.x, halfSize.y));
			p4 += center;

			Debug.DrawLine(p1, p2, color, duration);
			Debug.DrawLine(p2, p3, color, duration);
			Debug.DrawLine(p3, p4, color, duration);
			Debug.DrawLine(p4, p1, color, duration);
		}

		/// <summary>
		/// This 3D variant applies the same scheme: the rotation acts on each half-size corner
		/// offset, then the offset is added to center.
		/// </summary>
		public static void Draw(Vector3 center, Vector3 halfSize, Quaternion rotation, Color color, float duration)
		{
			var bottomLeftBackCorner = center + (rotation * new Vector3(-halfSize.x, -halfSize.y, -halfSize.z));
			var bottomRightBackCorner = center + (rotation * new Vector3(halfSize.x, -halfSize.y, -halfSize.z));
			var bottomLeftFrontCorner = center + (rotation * new Vector3(-halfSize.x, -halfSize.y, halfSize.z));
			var bottomRightFrontCorner = center + (rotation * new Vector3(halfSize.x, -halfSize.y, halfSize.z));
			var topRightFrontCorner = center + (rotation * new Vector3(halfSize.x, halfSize.y, halfSize.z));
			var topRightBackCorner = center + (rotation * new Vector3(halfSize.x, halfSize.y, -halfSize.z));
			var topLeftFrontCorner = center + (rotation * new Vector3(-halfSize.x, halfSize.y, halfSize.z));
			var topLeftBackCorner = center + (rotation * new Vector3(-halfSize.x, halfSize.y, -halfSize.z));

			// The corners are passed in the order that the corner-based overload expects.
			Draw(bottomLeftBackCorner, bottomRightBackCorner, bottomLeftFrontCorner, bottomRightFrontCorner, topRightFrontCorner, topRightBackCorner, topLeftFrontCorner, topLeftBackCorner, color, duration);
		}

		public static void Draw(BoxCollider2D collider, Color color, float duration)
		{
			// The collider offset is scaled by the transform's local scale, rotated by its
			// rotation and added to its position, which puts the box center in world space.
			var center = (Vector2)(collider.transform.rotation * Vector3.Scale(collider.offset, collider.transform.localScale.ToVector2()) + collider.transform.position);
			// The size is scaled by the local scale. For example, size (2,1) with scale (3,1)
			// gives (6,1), so the half-size passed on is (3,0.5).
			var size = Vector2.Scale(collider.size, collider.transform.localScale);
			// Only the z Euler angle of the transform is used, which matches the 2D overload's
			// rotation about the z axis.
			Draw(center, size * 0.5f, collider.transform.rotation.eulerAngles.z, color, duration);
		}

		public static void Draw(BoxCollider collider, Color color, float duration)
		{
			// This mirrors the 2D case in three dimensions: the collider center is scaled by the
			// local scale, rotated and offset by the position, and the full quaternion rotation is
			// kept.
			var center = collider.transform.rotation * Vector3.Scale(collider.center, collider.transform.localScale) + collider.transform.position;
			var size = Vector3.Scale(collider.size, collider.transform.localScale);
			Draw(center, size * 0.5f, collider.transform.rotation, color, duration);	
		}
		
		/// <summary>
		/// Draws twelve edges in total: four for the back face, three for the right side, three to
		/// finish the front face and two left-side connectors, so no edge is drawn twice.
		/// </summary>
		public static void Draw(Vector3 bottomLeftBackCorner, Vector3 bottomRightBackCorner, Vector3 bottomLeftFrontCorner, Vector3 bottomRightFrontCorner,
									  Vector3 topRightFrontCorner, Vector3 topRightBackCorner, Vector3 topLeftFrontCorner, Vector3 topLeftBackCorner,
									  Color color, float duration)
		{
			Debug.DrawLine(bottomLeftBackCorner, bottomRightBackCorner, color, duration);
			Debug.DrawLine(bottomRightBackCorner, topRightBackCorner, color, duration);
			Debug.DrawLine(topRightBackCorner, topLeftBackCorner, color, duration);
			Debug.DrawLine(topLeftBackCorner, bottomLeftBackCorner, color, duration);

			Debug.DrawLine(bottomRightBackCorner, bottomRightFrontCorner, color, duration);
			Debug.DrawLine(bottomRightFrontCorner, topRightFrontCorner, color, duration);
			Debug.DrawLine(topRightFrontCorner, topRightBackCorner, color, duration);

			Debug.DrawLine(topRightFrontCorner, topLeftFrontCorner, color, duration);
			Debug.DrawLine(topLeftFrontCorner, bottomLeftFrontCorner, color, duration);
			Debug.DrawLine(bottomLeftFrontCorner, bottomRightFrontCorner, color, duration);

			Debug.DrawLine(bottomLeftBackCorner, bottomLeftFrontCorner, color, duration);
			Debug.DrawLine(topLeftFrontCorner, topLeftBackCorner, color, duration);
		}
	}
}
