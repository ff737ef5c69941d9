/*
 * Draws the object's local X, Y and Z axes as red, green and blue rays of length scale, placed in
 * local space by setting Gizmos.matrix to the transform's local-to-world matrix.
 */
using UnityEngine;

namespace Fenralor.Utils
{
	public class TransformGizmos : GizmosComponent
	{
		protected override void DrawGizmos()
		{
			Color gizmosColor = Gizmos.color;
			Gizmos.matrix = transform.localToWorldMatrix;
			Gizmos.color = gizmosColor * Color.red;
			Gizmos.DrawRay(Vector3.zero, Vector3.right * scale);
			Gizmos.color = gizmosColor * Color.green;
			Gizmos.DrawRay(Vector3.zero, Vector3.up * scale);
			Gizmos.color = gizmosColor * Color.blue;
			Gizmos.DrawRay(Vector3.zero, Vector3.forward * scale);
			Gizmos.color = gizmosColor;
		}
	}
}
