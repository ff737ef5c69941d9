/*
 * Binds three UI toggles to the audio mode held by AudioSettingsService. On start it looks up the
 * service and turns on the toggle that matches the current mode. It then attaches listeners, so
 * turning a toggle on afterwards writes its mode back to the service.
 */
using UnityEngine;
using UnityEngine.UI;
using Fenralor.Utils.Services;
using Fenralor.Utils.Settings;
using Fenralor.Utils.ToggleComponents;

namespace Game
{
    public class AudioSettingToggle : MonoBehaviour
    {
        [SerializeField] private Toggle off;
        [SerializeField] private Toggle sfx;
        [SerializeField] private Toggle on;

        private AudioSettingsService settings;

        void Start()
        {
            settings = GlobalServiceLocator.Instance.Get<AudioSettingsService>();

            // Muting first and unmuting after the switch keeps each toggle's AudioToggleComponent
            // muted while isOn is changed from code.
            MuteAudio();

            // A mode that matches none of these cases leaves every toggle as it was.
            switch (settings.CurrentSetting)
            {
                case AudioSettingsService.AudioMode.OFF:
                    off.isOn = true;
                    break;

                case AudioSettingsService.AudioMode.SFX_ONLY:
                    sfx.isOn = true;
                    break;

                case AudioSettingsService.AudioMode.ON:
                    on.isOn = true;
                    break;
            }

            UnmuteAudio();

            // Listeners are added only after the initial isOn is set, so setting it does not write
            // back to the service. Each listener writes only when its toggle turns on, so a toggle
            // turning off changes nothing.
            off.onValueChanged.AddListener((b) =>
            {
                if (b) settings.CurrentSetting = AudioSettingsService.AudioMode.OFF;
            });

            sfx.onValueChanged.AddListener((b) =>
            {
                if (b) settings.CurrentSetting = AudioSettingsService.AudioMode.SFX_ONLY;
            });

            on.onValueChanged.AddListener((b) =>
            {
                if (b) settings.CurrentSetting = AudioSettingsService.AudioMode.ON;
            });
        }

        private void MuteAudio()
        {
            MuteAudio(off);
            MuteAudio(sfx);
            MuteAudio(on);
        }

        /// <summary>
        /// A toggle without an AudioToggleComponent is skipped.
        /// </summary>
        private void MuteAudio(Toggle component)
        {
            var audioComponent = component.GetComponent<AudioToggleComponent>();

            if (audioComponent != null) audioComponent.Mute();
        }

        private void UnmuteAudio()
        {
            UnmuteAudio(off);
            UnmuteAudio(sfx);
            UnmuteAudio(on);
        }

        private void UnmuteAudio(Toggle component)
        {
            var audioComponent = component.GetComponent<AudioToggleComponent>();

            if (audioComponent != null) audioComponent.Unmute();
        }
    }
}
