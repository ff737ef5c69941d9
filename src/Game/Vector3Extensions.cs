using UnityEngine;

namespace Game
{
    public static class Vector3Extensions
    {
        /// <summary>
        /// The vector flattened onto the ground plane (y set to 0).
        /// </summary>
        public static Vector3 xoz(this Vector3 v)
        {
            return new Vector3(v.x, 0f, v.z);
        }

        /// <summary>
        /// The normalized vector, or fallback when it is too short to normalize.
        /// </summary>
        public static Vector3 SafeNormalize(this Vector3 v, Vector3 fallback)
        {
            return v.sqrMagnitude > Mathf.Epsilon ? v.normalized : fallback;
        }

        public static Vector3 SafeNormalize(this Vector3 v)
        {
            return v.SafeNormalize(Vector3.zero);
        }
    }
}
