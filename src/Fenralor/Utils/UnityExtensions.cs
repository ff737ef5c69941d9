using UnityEngine;

namespace Fenralor.Utils
{
    public static class VectorExtensions
    {
        /// <summary>
        /// The x and y of the vector; z is dropped.
        /// </summary>
        public static Vector2 ToVector2(this Vector3 vector)
        {
            return new Vector2(vector.x, vector.y);
        }
    }

    public static class LayerMaskExtensions
    {
        /// <summary>
        /// Whether the layer (an index, 0 to 31) is one of the mask's.
        /// </summary>
        public static bool Contains(this LayerMask mask, int layer)
        {
            return (mask.value & (1 << layer)) != 0;
        }
    }
}
