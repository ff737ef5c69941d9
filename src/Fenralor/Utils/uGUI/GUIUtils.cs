using UnityEngine;

namespace Fenralor.Utils.uGUI
{
    public static class GUIUtils
    {
        /// <summary>
        /// Draws a line through the points, in GUI coordinates, on top of the current GUI pass.
        /// </summary>
        public static void DrawLine(Vector2[] points)
        {
            GL.Begin(GL.LINE_STRIP);
            foreach (Vector2 point in points)
            {
                GL.Vertex3(point.x, point.y, 0f);
            }
            GL.End();
        }
    }
}
