/*
 * Plays the audio asset carried as the object reference of any animation event raised through the
 * global event bus, on this implementation's channel.
 */
using Fenralor.Utils.Audio;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using System;
using UnityEngine;

namespace Game
{
    public class AnimationEventAudioImpl : AudioImpl
    {
        public override bool ReadyForCleanup => false;

        public override void Init(ChanneledAudio channeledAudio, object context)
        {
            base.Init(channeledAudio, context);

            var events = GlobalServiceLocator.Instance.Get<GlobalEvents>();
            events.Subscribe<AnimationEventWrapper>(OnAnimationEvent);
        }

        private void OnAnimationEvent(AnimationEventWrapper e)
        {
            var asset = e.objectReferenceParameter as AudioAsset;
            // A failure while playing is logged along with whether the channel and the asset were
            // null, and it is not rethrown to the event publisher.
            try
            {
                if (asset)
                {
                    channeledAudio.TryPlay(asset, null, 1.0f, 1.0f);
                }
            }
            catch (Exception ex)
            {
                Debug.LogError($"channel null: {channeledAudio == null} asset null: {asset == null}\n{ex}");
            }
        }
    }
}
