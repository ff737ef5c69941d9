using UnityEngine;

namespace Fenralor.Utils.DebugDrawing
{
    public static class GizmosUtils
    {
        /// <summary>
        /// The box's twelve edges, in the current gizmo colour.
        /// </summary>
        public static void DrawBounds(Bounds bounds)
        {
            Gizmos.DrawWireCube(bounds.center, bounds.size);
        }
    }
}
