/*
 * Clones a ragdoll prefab at the world position and rotation of a posed object. It then copies
 * local positions and rotations down the hierarchy, so every bone matches the pose.
 */
using UnityEngine;

namespace Game
{
    public static class Ragdoll
    {
        /// <summary>
        /// A copy of original whose transforms take the current pose of pose (same hierarchy).
        /// </summary>
        public static GameObject CreateAlignedRagdoll(GameObject original, GameObject pose)
        {
            GameObject copy = Object.Instantiate(original, pose.transform.position, pose.transform.rotation);
            Align(copy.transform, pose.transform);
            return copy;
        }

        private static void Align(Transform target, Transform source)
        {
            // Children are matched by sibling index and stop at the shorter list, so any extra
            // children keep the prefab's pose.
            for (int i = 0; i < target.childCount && i < source.childCount; i++)
            {
                Transform child = target.GetChild(i), sourceChild = source.GetChild(i);
                child.localPosition = sourceChild.localPosition;
                child.localRotation = sourceChild.localRotation;
                Align(child, sourceChild);
            }
        }
    }
}
