/*
 * Binds InteractiveComponent to the Toggle that RequireComponent keeps on this object.
 */
using Fenralor.Utils.Components;
using UnityEngine;
using UnityEngine.UI;

namespace Fenralor.Utils.ToggleComponents
{
    [RequireComponent(typeof(Toggle))]
    public class InteractiveToggleComponent : InteractiveComponent<Toggle>
    {
    }
}
