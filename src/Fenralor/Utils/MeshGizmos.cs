/*
 * Draws three rays from every vertex of each child mesh in world space: the binormal in red, the
 * normal in green and the tangent in blue, each scaled by scale. Meshes without a full set of
 * normals and tangents are skipped.
 */
using UnityEngine;

namespace Fenralor.Utils
{
	public class MeshGizmos : GizmosComponent
	{
		protected override void DrawGizmos()
		{
			MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();

			foreach (MeshFilter meshFilter in meshFilters)
			{
				Mesh mesh = meshFilter.sharedMesh;

				if (mesh == null) continue;

				Vector3[] vertices = mesh.vertices;
				Vector3[] normals = mesh.normals;
				Vector4[] tangents = mesh.tangents;
				// Each vertex needs its own normal and tangent, so a mesh with fewer of either is
				// skipped rather than indexed past the end.
				if (normals.Length < mesh.vertexCount || tangents.Length < mesh.vertexCount) continue;
				Transform trans = meshFilter.transform;
				for (int i = 0; i < mesh.vertexCount; ++i)
				{
					Vector3 globalVertex = trans.TransformPoint(vertices[i]);
					Vector3 normal = normals[i];
					// The w sign flips the tangent for mirrored handedness before w is dropped;
					// for example, w = -1 reverses the ray.
					Vector3 tangent = tangents[i] * Mathf.Sign(tangents[i].w);
					Vector3 binormal = Vector3.Cross(tangent, normal).normalized;

					Gizmos.color = Color.red;
					Gizmos.DrawRay(globalVertex, trans.TransformDirection(binormal) * scale);
					Gizmos.color = Color.green;
					Gizmos.DrawRay(globalVertex, trans.TransformDirection(normal) * scale);
					Gizmos.color = Color.blue;
					Gizmos.DrawRay(globalVertex, trans.TransformDirection(tangent) * scale);
				}
			}
		}
	}
}
