using UnityEngine.SceneManagement;

namespace Fenralor.Utils.Audio
{
    /// <summary>
    /// One track (music, ambience): a new asset crossfades with the one playing; the same asset
    /// again goes on playing. A track belongs to the scene it was started in: it goes on over a
    /// reload of that scene (a retry) and stops when another scene is loaded (the next mission, the
    /// menu), so a level's tracks end with the level.
    /// </summary>
    public class AudioTrackImpl : AudioImpl
    {
        private AudioPlayer current;
        private string scene;

        /// <summary>
        /// Never dropped: its holders (MissionTrackManager) keep it for good, so it stops its track
        /// itself when its scene is left.
        /// </summary>
        public override bool ReadyForCleanup { get { return false; } }

        public override void Init(ChanneledAudio channeledAudio, object context)
        {
            base.Init(channeledAudio, context);
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        public void Play(AudioAsset asset, float fadeDuration)
        {
            scene = SceneManager.GetActiveScene().name;
            if (current != null && current.isPlaying && current.Asset == asset)
            {
                return;
            }
            FadeOutAndStopCurrentTrack(fadeDuration);
            current = channeledAudio.TryPlay(asset, null, 1f, 1f);
            if (current != null)
            {
                current.SetVolume(0f);
                current.FadeVolume(1f, fadeDuration);
            }
        }

        public void FadeOutAndStopCurrentTrack(float fadeDuration)
        {
            if (current != null && current.isPlaying)
            {
                current.FadeOutAndStop(fadeDuration);
            }
            current = null;
        }

        private void OnSceneLoaded(Scene loaded, LoadSceneMode mode)
        {
            if (loaded.name != scene)
            {
                FadeOutAndStopCurrentTrack(0f);
            }
        }
    }
}
