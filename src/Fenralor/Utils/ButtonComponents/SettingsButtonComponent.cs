/*
 * Button version of the settings component: it takes its Id from a serialized field that defaults
 * to "button" and narrows the base InteractiveComponent to InteractiveButtonComponent, giving null
 * when the base one is another type.
 */
using Fenralor.Utils.Components;
using UnityEngine;
using UnityEngine.UI;

namespace Fenralor.Utils.ButtonComponents
{
    [RequireComponent(typeof(InteractiveButtonComponent))]
    public class SettingsButtonComponent : SettingsComponent<Button>
    {
        [SerializeField]
        private string settingID = "button";
        public override string Id { get { return settingID; } }
        public InteractiveButtonComponent InteractiveComponent { get { return base.InteractiveComponent as InteractiveButtonComponent; } }
    }
}
