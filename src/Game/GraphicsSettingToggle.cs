/*
 * Shows the current GraphicsSettingsService mode on four toggles and applies a new mode when one
 * of them is switched on. A popup state machine stays pushed for one frame around the change.
 * Start sets the initial toggle while toggle audio is muted and attaches listeners only
 * afterwards, so the initial state neither plays a sound nor re-applies the setting.
 */
using Fenralor.Utils;
using Fenralor.Utils.NodeCore;
using Fenralor.Utils.NodeRuntime;
using Fenralor.Utils.Services;
using Fenralor.Utils.Settings;
using Fenralor.Utils.ToggleComponents;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class GraphicsSettingToggle : MonoBehaviour
    {
        /// <summary>
        /// GUID of the StateMachineData pushed as a popup while a setting is applied.
        /// </summary>
        [SerializeField]
        [GUIDResource(typeof(StateMachineData))]
        private string applySettingsPopup;
        [SerializeField]
        private Toggle low;
        [SerializeField]
        private Toggle medium;
        [SerializeField]
        private Toggle high;
        [SerializeField]
        private Toggle ultra;

        private GraphicsSettingsService settings;
        private FlowLayerService flowLayerService;

        private void Start()
        {
            settings = GlobalServiceLocator.Instance.Get<GraphicsSettingsService>();
            flowLayerService = GlobalServiceLocator.Instance.Get<FlowLayerService>();
            MuteAudio();
            // A mode with no case here leaves every toggle as it was in the scene.
            switch (settings.CurrentSetting)
            {
                case GraphicsMode.LOW:
                    low.isOn = true;
                    break;
                case GraphicsMode.MEDIUM:
                    medium.isOn = true;
                    break;
                case GraphicsMode.HIGH:
                    high.isOn = true;
                    break;
                case GraphicsMode.ULTRA:
                    ultra.isOn = true;
                    break;
                default:
                    break;
            }
            UnmuteAudio();
            // Only a toggle turning on applies its mode; turning off is ignored.
            low.onValueChanged.AddListener((sel) => { if (sel) { StartCoroutine(ApplySetting(GraphicsMode.LOW, true)); } });
            medium.onValueChanged.AddListener((sel) => { if (sel) { StartCoroutine(ApplySetting(GraphicsMode.MEDIUM, true)); } });
            high.onValueChanged.AddListener((sel) => { if (sel) { StartCoroutine(ApplySetting(GraphicsMode.HIGH, true)); } });
            ultra.onValueChanged.AddListener((sel) => { if (sel) { StartCoroutine(ApplySetting(GraphicsMode.ULTRA, true)); } });
        }

        private IEnumerator ApplySetting(GraphicsMode setting, bool pushSettingsPopup)
        {
            ILayerActivator la = null;
            if (pushSettingsPopup)
            {
                la = flowLayerService.Stack.Activator.PushStateMachine(applySettingsPopup.Load<StateMachineData>(), false,true);
            }
            // Yielding one frame lets the popup appear before the setting changes. The layer is
            // deactivated right after the assignment.
            yield return null;
            settings.CurrentSetting = setting;
            if (pushSettingsPopup)
            {
                la.Deactivate();
            }
        }

        private void MuteAudio()
        {
            MuteAudio(low);
            MuteAudio(medium);
            MuteAudio(high);
            MuteAudio(ultra);
        }

        /// <summary>
        /// Toggles without an AudioToggleComponent are skipped.
        /// </summary>
        private void MuteAudio(Toggle component)
        {
            var audio = component.GetComponent<AudioToggleComponent>();
            if (audio != null)
            {
                audio.Mute();
            }
        }

        private void UnmuteAudio()
        {
            UnmuteAudio(low);
            UnmuteAudio(medium);
            UnmuteAudio(high);
            UnmuteAudio(ultra);
        }

        private void UnmuteAudio(Toggle component)
        {
            var audio = component.GetComponent<AudioToggleComponent>();
            if (audio != null)
            {
                audio.Unmute();
            }
        }
    }
}
