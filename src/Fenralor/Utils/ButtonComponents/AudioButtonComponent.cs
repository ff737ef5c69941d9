using Fenralor.Utils.Components;
using UnityEngine;
using UnityEngine.UI;

namespace Fenralor.Utils.ButtonComponents
{
    /// <summary>
    /// Plays the button's sound (its audio type) on each click, the buttons' counterpart of
    /// AudioToggleComponent.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class AudioButtonComponent : AudioComponent<Button>
    {
        protected override void Awake()
        {
            base.Awake();
            Component.onClick.AddListener(OnClickEvent);
        }
    }
}
