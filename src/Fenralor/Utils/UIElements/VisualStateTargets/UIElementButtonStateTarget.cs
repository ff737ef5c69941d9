using UnityEngine;

namespace Fenralor.Utils.UIElements.VisualStateTargets
{
    /// <summary>
    /// Marks the part of a UI element whose image shows a button's states.
    /// </summary>
    public class UIElementButtonStateTarget : MonoBehaviour
    {
    }
}
