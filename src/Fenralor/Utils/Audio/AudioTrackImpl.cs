namespace Fenralor.Utils.Audio
{
    /// <summary>
    /// One track (music, ambience): a new asset crossfades with the one playing; the same asset
    /// again goes on playing.
    /// </summary>
    public class AudioTrackImpl : AudioImpl
    {
        private AudioPlayer current;

        public override bool ReadyForCleanup { get { return false; } }

        public void Play(AudioAsset asset, float fadeDuration)
        {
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
    }
}
