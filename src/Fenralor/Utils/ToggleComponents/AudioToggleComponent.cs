using Fenralor.Utils.Components;
using UnityEngine;
using UnityEngine.UI;

namespace Fenralor.Utils.ToggleComponents
{
    /// <summary>
    /// Plays the toggle's sound on each change of its value, unless muted.
    /// </summary>
    [RequireComponent(typeof(Toggle))]
    public class AudioToggleComponent : AudioComponent<Toggle>
    {
        private bool sendWhenUnmuted;
        private bool muted;

        protected override void Awake()
        {
            base.Awake();
            Component.onValueChanged.AddListener(OnValueChanged);
        }

        /// <summary>
        /// Silences the toggle, e.g. while a screen sets its values; Unmute gives back the setting
        /// it had.
        /// </summary>
        public void Mute()
        {
            if (!muted)
            {
                muted = true;
                sendWhenUnmuted = SendAudioEvent;
                SendAudioEvent = false;
            }
        }

        public void Unmute()
        {
            if (muted)
            {
                muted = false;
                SendAudioEvent = sendWhenUnmuted;
            }
        }
    }
}
