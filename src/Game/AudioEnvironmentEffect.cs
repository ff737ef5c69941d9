/*
 * Plays one audio asset as a timed step of an effect sequence. Start resets the flags. Update
 * receives the elapsed sequence time, plays the asset once that time reaches the delay, and fades
 * its volume from 0 to 1. With an override duration, it fades the sound out and stops it after
 * delay plus that duration. SwitchToEndState and Dispose both stop a player that has been created.
 */
using Fenralor.Utils;
using Fenralor.Utils.Audio;
using System;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class AudioEnvironmentEffect : IEnvironmentEffectElement, IDisposable
    {
        #region SERIALIZABLE
        [SerializeField] private AudioAsset asset;
        [SerializeField] private float delay;
        [SerializeField] private float fadeInDuration;
        [SerializeField] private bool overrideClipDuration;
        [SerializeField] private float overrideDuration;
        [SerializeField] private float fadeOutDuration;
        #endregion
        private AudioPlayer player;
        private bool triggered;
        private bool stopped;

        public float Delay
        {
            get
            {
                return delay;
            }
        }

        public float Duration 
        {
            get
            {
                // With the override, the reported length is the override plus the fade-out, e.g. 3
                // + 0.5 = 3.5 seconds; otherwise it is the clip's own length, which requires asset
                // to be set. The delay is not added in either case.
                return overrideClipDuration ? overrideDuration + fadeOutDuration : asset.Clip.length;
            }
        }

        public void Start()
        {
            triggered = false;
            stopped = false;
        }

        public void Update(Transform effectHolder, float time)
        {
            // Once stopped is set, later calls do nothing until Start clears it again.
            if (time < delay || stopped)
            {
                return;
            }

            if(!triggered)
            {
                triggered = true;

                player = AudioPlayer.Blast(asset);

                if(player == null)
                {
                    Debug.LogError("[AudioEnvironmentEffect] Could not play asset: " + (asset != null ? asset.name : "no asset"));
                    return;
                }

                // Volume is set to 0 first so the fade to 1 starts from silence.
                player.SetVolume(0);
                player.FadeVolume(1, fadeInDuration);
            }
            else
            {
                // The stop time is measured from the start of the sequence, so delay 1 and
                // override 3 stop the sound once time passes 4.
                if(overrideClipDuration && time > overrideDuration + delay)
                {
                    // A player already back in its pool is left alone rather than faded again.
                    if(player != null && !player.IsInPool)
                    {
                        player.FadeOutAndStop(fadeOutDuration);
                    }

                    stopped = true;
                }
            }
        }

        public void SwitchToEndState(Transform effectHolder)
        {
            Stop();
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>
        /// stopped is set only when a player exists, so ending an effect that never triggered
        /// leaves Update free to play it later.
        /// </summary>
        private void Stop()
        {
            if (player != null)
            {
                player.Stop();

                stopped = true;
            }
        }
    }
}
