/*
 * Plays a cutscene's music and sound effects after a fixed delay and keeps them aligned with the
 * animator. Each frame, while audio plays and the animation is unfinished, it compares animation
 * time with audio time plus the delay. A drift of 0.1 seconds or more makes every playing source
 * jump by that drift, at most five times per component.
 */
using Fenralor.Utils.Audio;
using Fenralor.Utils.Services;
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Game
{
    public class CutsceneAudioSyncPlayer : ChanneledAudio
    {
        public const float OUT_OF_SYNC_DELTA_THRESHOLD = 0.1f;
        public const int MAX_CORRECTIONS = 5;

        [SerializeField]
        private Animator animator;
        [SerializeField]
        private AudioAsset cutsceneMusic;
        [SerializeField]
        private AudioAsset cutsceneSFX;
        [SerializeField]
        private float offset;
        private int corrections;

        private float AnimatorTime
        {
            get
            {
                var state = animator.GetCurrentAnimatorStateInfo(0);
                // Seconds into the layer 0 state: normalized time times state length, so 0.5 of an
                // 8 second clip gives 4.
                return state.normalizedTime * animator.GetCurrentAnimatorStateInfo(0).length;
            }
        }

        private float AudioTime
        {
            get
            {
                if (audioPlayers != null && audioPlayers[0] != null && audioPlayers[0].source.isPlaying)
                {
                    return audioPlayers[0].source.time;
                }
                return 0;
            }
            set
            {
                foreach (var audioPlayer in audioPlayers)
                {
                    if (!audioPlayer.source.isPlaying) continue;

                    // Maps seconds to a sample by proportion: 2.5 in a 10 second clip of 441000
                    // samples gives 0.25 and sample 110249; InverseLerp clamps any time past the
                    // end to the last sample.
                    var progress = Mathf.InverseLerp(0, audioPlayer.source.clip.length, value);
                    var samplePosition = Mathf.Lerp(0, audioPlayer.source.clip.samples - 1, progress);
                    audioPlayer.source.timeSamples = (int)samplePosition;
                }
            }
        }

        private float AudioTimeOffset => AudioTime + offset;

        protected IEnumerator Start()
        {
            Init();
            // Uses real time, so the time scale does not stretch the delay; AudioTimeOffset adds
            // the delay back so the late start is not read as drift.
            yield return new WaitForSecondsRealtime(offset);

            if (cutsceneMusic != null)
            {
                TryPlay(cutsceneMusic, null, 1.0f, 1.0f);
            }
            if (cutsceneSFX != null)
            {
                TryPlay(cutsceneSFX, null, 1.0f, 1.0f);
            }
        }

        protected void Update()
        {
            if (!audioPlayers.Any(p => p.isPlaying) || corrections >= MAX_CORRECTIONS) return;

            var delta = AnimatorTime - AudioTimeOffset;
            bool inSync = Mathf.Abs(delta) < OUT_OF_SYNC_DELTA_THRESHOLD;
            bool notFinished = animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f;

            if (!notFinished) return;

            if (!inSync)
            {
                AudioTime += delta;
                corrections++;
            }
        }
    }
}
