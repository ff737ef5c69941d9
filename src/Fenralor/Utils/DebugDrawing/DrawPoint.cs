/*
 * Marks a point with three axis-aligned lines crossing at it, each twice size in length, so the
 * mark shows from any viewing angle. The depthTest flag is passed through to Debug.DrawLine, so
 * the lines can be hidden behind geometry or drawn on top of it.
 */
namespace Fenralor.Utils.DebugDrawing
{
	using UnityEngine;

	/// <summary>
	/// Sample use: DrawPoint.Draw(transform.position, 0.1f, Color.black, 3f);
	/// </summary>
	public static class DrawPoint
	{
		public static void Draw(Vector3 point, float size, Color color, float duration,  bool depthTest = true)
		{
			var p1 = point + Vector3.up * size;
			var p2 = point + Vector3.down * size;
			var p3 = point + Vector3.left * size;
			var p4 = point + Vector3.right * size;
			var p5 = point + Vector3.forward * size;
			var p6 = point + Vector3.back * size;

			Debug.DrawLine(p1, p2, color, duration, depthTest);
			Debug.DrawLine(p3, p4, color, duration, depthTest);
			Debug.DrawLine(p5, p6, color, duration, depthTest);
		}
	}
}
