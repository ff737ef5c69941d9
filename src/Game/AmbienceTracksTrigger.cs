/*
 * When the bounds trigger reports an enter, starts the configured inside and outside ambience
 * assets on two named audio tracks, each with the same crossfade duration; leaving the bounds does
 * nothing.
 */
using Fenralor.Utils;
using Fenralor.Utils.Audio;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
	[RequireComponent(typeof(BoundsTrigger))]
    public class AmbienceTracksTrigger : MonoBehaviour
    {
        [SerializeField]
        private AudioAsset insideAmbience;
        [SerializeField]
        private AudioAsset outsideAmbience;
        private AudioService audioService;
        [SerializeField]
        private float crossfadeDuration = 1.0f;

        protected void Awake()
        {
            audioService = GlobalServiceLocator.Instance.Get<AudioService>();
        }

        protected void OnBoundsTriggerEnter(GameObject go)
        {
            PlayTracks();
        }

        protected void OnBoundsTriggerExit(GameObject go)
        {
        }

        private void PlayTracks()
        {
            // An unset asset leaves its track untouched, so a trigger can change just one of the
            // two layers.
            if (insideAmbience)
            {
                var track = audioService.GetOrCreate("AudioTrackImpl", "AmbienceInside") as AudioTrackImpl;
                track.Play(insideAmbience, crossfadeDuration);
            }
            if (outsideAmbience)
            {
                var track = audioService.GetOrCreate("AudioTrackImpl", "AmbienceOutside") as AudioTrackImpl;
                track.Play(outsideAmbience, crossfadeDuration);
            }
        }
    }
}
