using Fenralor.Utils.Audio;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Fenralor.Utils.Settings
{
    /// <summary>
    /// The player's audio setting, kept in PlayerPrefs: everything on, sound effects only (music
    /// muted), or everything off.
    /// </summary>
    public class AudioSettingsService : IService
    {
        public enum AudioMode
        {
            ON,
            SFX_ONLY,
            OFF
        }

        private const string AUDIO_SETTING_KEY = "AudioSetting";

        public AudioMode CurrentSetting
        {
            get { return (AudioMode)PlayerPrefs.GetInt(AUDIO_SETTING_KEY, (int)AudioMode.ON); }
            set
            {
                PlayerPrefs.SetInt(AUDIO_SETTING_KEY, (int)value);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Whether the setting silences the asset: all sounds when off, music when SFX only.
        /// </summary>
        public bool Mutes(AudioAsset asset)
        {
            var setting = CurrentSetting;
            return setting == AudioMode.OFF || (setting == AudioMode.SFX_ONLY && asset.Music);
        }
    }
}
