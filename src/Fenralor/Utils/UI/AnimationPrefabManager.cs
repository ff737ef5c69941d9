/*
 * A MonoBehaviour declaring only a private struct that identifies a node by name and child index.
 */
using UnityEngine;

namespace Fenralor.Utils.UI
{
    public class AnimationPrefabManager : MonoBehaviour
    {
        private struct HierarchyNode
        {
            public string objectName;
            public int indexAsChild;
        }
    }
}
