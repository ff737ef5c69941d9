using UnityEngine;

namespace Fenralor.Utils.UIElements.VisualStateTargets
{
    /// <summary>
    /// Marks the part of a UI element that is shown only while a button pointing at the element is
    /// selected.
    /// </summary>
    public class UIElementSelectionElementSetting : MonoBehaviour
    {
    }
}
