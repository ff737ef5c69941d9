using UnityEngine;

namespace Fenralor.Utils.UIElements
{
    /// <summary>
    /// A UI element made of parts (its children): a background, a state image, a selection frame.
    /// Buttons that show themselves through the element look its parts up by type.
    /// </summary>
    public class UIElement : MonoBehaviour
    {
        /// <summary>
        /// The part of type T on the element or under it, hidden parts included (so a part
        /// switched off can be found to switch it on again); null when it has none.
        /// </summary>
        public T Get<T>() where T : Component
        {
            return GetComponentInChildren<T>(true);
        }
    }
}
