/*
 * Binds DefaultSelectedComponent to Button; RequireComponent makes Unity add a Button wherever
 * this component is added.
 */
using Fenralor.Utils.Components;
using UnityEngine;
using UnityEngine.UI;

namespace Fenralor.Utils.ButtonComponents
{
    [RequireComponent(typeof(Button))]
    public class DefaultSelectedButtonComponent : DefaultSelectedComponent<Button>
    {
    }
}
