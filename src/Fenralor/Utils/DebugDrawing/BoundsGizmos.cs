/*
 * Draws the world-space bounds of this object's Collider as a gizmo.
 */
namespace Fenralor.Utils.DebugDrawing
{
    using UnityEngine;

    public class BoundsGizmos : GizmosComponent
    {
		protected override void DrawGizmos()
        {
            GizmosUtils.DrawBounds(GetComponent<Collider>().bounds);
        }
    }
}
