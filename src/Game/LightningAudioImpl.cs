/*
 * Plays distant thunder after a random delay when an animation event named "DistantLightning"
 * arrives, with a random cooldown between triggers. The delayed play runs as a coroutine owned by
 * this object, and every scene load stops those coroutines, so thunder still pending at a load
 * never sounds.
 */
using Fenralor.Utils;
using Fenralor.Utils.Audio;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game
{
    public class LightningAudioImpl : AudioImpl
    {
        [SerializeField]
        private AudioAsset distantThunderAsset;

        [SerializeField, MinMaxRange(0f, 10f)]
        private MinMaxRange minMaxCooldown;
        [SerializeField, MinMaxRange(0f, 10f)]
        private MinMaxRange minMaxThunderDelay;

        private GlobalEvents globalEvents;
        private CoroutineService coroutineService;
        private Timer thunderCooldownTimer = new Timer(0f);

        public override bool ReadyForCleanup => false;

        public override void Init(ChanneledAudio channeledAudio, object context)
        {
            base.Init(channeledAudio, context);

            globalEvents = GlobalServiceLocator.Instance.Get<GlobalEvents>();
            coroutineService = GlobalServiceLocator.Instance.Get<CoroutineService>();
            globalEvents.Subscribe<AnimationEventWrapper>(OnAnimationEvent);
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        public override void OnCleanup()
        {
            base.OnCleanup();

            globalEvents.Unsubscribe<AnimationEventWrapper>(OnAnimationEvent);
            SceneManager.sceneLoaded -= OnSceneLoaded;
		}

		private void OnAnimationEvent(AnimationEventWrapper e)
        {
            if (e.stringParameter == "DistantLightning")
            {
                HandleDistantThunder();
            }
        }

        private void OnSceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
        {
            coroutineService.StopContext(this);
		}

		private void HandleDistantThunder()
        {
            // Triggers that arrive during the cooldown are dropped, not queued.
            if (thunderCooldownTimer.expired)
            {
                coroutineService.StartCoroutine(DelayedLightning(), this);
            }
        }

        private IEnumerator DelayedLightning()
        {
            // The cooldown starts when the trigger is accepted, not when thunder plays: with a
            // cooldown of 2 to 5 seconds and a delay of 0 to 3, the next trigger may be accepted
            // before this thunder is heard.
            thunderCooldownTimer = new Timer(UnityEngine.Random.Range(minMaxCooldown.Min, minMaxCooldown.Max));
            // WaitForSeconds uses scaled time, so setting the time scale to zero holds pending
            // thunder.
            yield return new WaitForSeconds(UnityEngine.Random.Range(minMaxThunderDelay.Min, minMaxThunderDelay.Max));
            channeledAudio.TryPlay(distantThunderAsset, null, 1.0f, 1.0f);
        }
    }
}
