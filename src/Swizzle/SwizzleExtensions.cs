using UnityEngine;

namespace Swizzle
{
    public static class SwizzleExtensions
    {
        /// <summary>
        /// The vector with y set to 0.
        /// </summary>
        public static Vector3 x0z(this Vector3 v)
        {
            return new Vector3(v.x, 0f, v.z);
        }
    }
}
