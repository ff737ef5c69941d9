using UnityEngine;

namespace Fenralor.Utils
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// The first descendant of that name, searched depth first; null when there is none.
        /// </summary>
        public static GameObject FindInChildren(this GameObject gameObject, string name)
        {
            foreach (Transform child in gameObject.transform)
            {
                if (child.name == name)
                {
                    return child.gameObject;
                }
                GameObject found = child.gameObject.FindInChildren(name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
