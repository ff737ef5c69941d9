/*
 * Plays UI sounds on request: after AudioService calls Init, it listens for UIAudioEvent on
 * GlobalEvents, finds the entry whose type key matches, and plays its asset on its channel at once
 * or after the event's delay. It never reports ready for cleanup, so its subscription lasts as
 * long as the service keeps it.
 */
using System;
using System.Collections;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Fenralor.Utils.Audio
{
    /// <summary>
    /// Plays the sound of each UIAudioEvent's type (a UIAudioType key), after the event's delay.
    /// </summary>
    public class UIAudioImpl : AudioImpl
    {
        [Serializable]
        public class UIAudio
        {
            [ConstantTag(typeof(string), typeof(UIAudioType))]
            public string AudioType;
            public AudioAsset AudioAsset;
        }

        [SerializeField]
        private UIAudio[] uiAudios;

        private GlobalEvents globalEvents;

        public override bool ReadyForCleanup { get { return false; } }

        public override void Init(ChanneledAudio channeledAudio, object context)
        {
            base.Init(channeledAudio, context);

            globalEvents = GlobalServiceLocator.Instance.Get<GlobalEvents>();
            globalEvents.Subscribe<UIAudioEvent>(OnUIAudioEvent);
        }

        public override void OnCleanup()
        {
            base.OnCleanup();

            globalEvents.Unsubscribe<UIAudioEvent>(OnUIAudioEvent);
        }

        private void OnUIAudioEvent(UIAudioEvent e)
        {
            // The first matching entry wins; a type with no entry plays nothing.
            var uiAudio = Array.Find(uiAudios, a => a.AudioType == e.AudioType);
            if (uiAudio == null)
            {
                return;
            }
            if (e.Delay > 0f)
            {
                // A ScriptableObject cannot run coroutines, so CoroutineService runs the delay.
                GlobalServiceLocator.Instance.Get<CoroutineService>().StartCoroutine(PlayDelayed(uiAudio.AudioAsset, e.Delay), this);
            }
            else
            {
                // When every voice of the channel is busy, TryPlay returns null and the sound is
                // dropped.
                channeledAudio.TryPlay(uiAudio.AudioAsset, null, 1f, 1f);
            }
        }

        private IEnumerator PlayDelayed(AudioAsset asset, float delay)
        {
            // Real time, so a paused or slowed timeScale does not hold UI sounds back.
            yield return new WaitForSecondsRealtime(delay);
            channeledAudio.TryPlay(asset, null, 1f, 1f);
        }
    }
}
