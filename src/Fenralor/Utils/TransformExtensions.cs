using UnityEngine;

namespace Fenralor.Utils
{
    public static class TransformExtensions
    {
        /// <summary>
        /// Puts a transform back at its parent's origin, unrotated; its scale back to one unless
        /// resetScale is false (e.g. a tile instantiated under a layout keeps its prefab's scale).
        /// </summary>
        public static void Reset(this Transform transform, bool resetScale = true)
        {
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            if (resetScale)
            {
                transform.localScale = Vector3.one;
            }
        }
    }
}
