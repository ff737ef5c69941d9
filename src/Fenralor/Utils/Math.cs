using UnityEngine;

namespace Fenralor.Utils
{
    public class Math
    {
        /// <summary>
        /// The angle in degrees from one vector to the other around the up axis: positive clockwise seen
        /// from above.
        /// </summary>
        public static float SignedAngle(Vector3 from, Vector3 to)
        {
            float angle = Vector3.Angle(from, to);
            return Vector3.Cross(from, to).y < 0f ? -angle : angle;
        }

        /// <summary>
        /// An arch over 0..1: 0 at both ends and 1 at the middle.
        /// </summary>
        public static float InverseQuadratic(float t)
        {
            return 4f * t * (1f - t);
        }
    }
}
