using System.Collections.Generic;
using Fenralor.Utils.Services;
using Fenralor.Utils.Settings;
using UnityEngine;

namespace Fenralor.Utils.Audio
{
    /// <summary>
    /// One voice: an AudioSource playing one AudioAsset, with volume fades. Players are pooled; a
    /// player goes back to the pool when its sound ends or it is stopped. Each frame it follows the
    /// audio setting, muting what the setting turns off.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class AudioPlayer : MonoBehaviour
    {
        private static readonly List<AudioPlayer> pool = new List<AudioPlayer>();
        private static GameObject poolRoot;

        private AudioSource audioSource;
        private AudioSettingsService audioSettings;
        private float volume = 1f;
        private float fadeFrom;
        private float fadeTo;
        private Timer fadeTimer;
        private bool stopAfterFade;

        public AudioAsset Asset { get; private set; }
        public AudioSource source { get { return audioSource; } }
        public bool isPlaying { get { return !IsInPool && audioSource.isPlaying; } }
        public bool IsInPool { get; private set; }

        /// <summary>
        /// Plays the asset once, not positioned, on a pooled player; null without an asset.
        /// </summary>
        public static AudioPlayer Blast(AudioAsset asset)
        {
            if (asset == null)
            {
                return null;
            }
            var player = Get();
            player.Play(asset, null, 1f, 1f);
            return player;
        }

        /// <summary>
        /// An idle player from the pool, or a new one; players live through scene loads.
        /// </summary>
        public static AudioPlayer Get()
        {
            pool.RemoveAll(p => p == null);
            AudioPlayer player = pool.Find(p => p.IsInPool);
            if (player == null)
            {
                if (poolRoot == null)
                {
                    poolRoot = new GameObject("AudioPlayers");
                    DontDestroyOnLoad(poolRoot);
                }
                var go = new GameObject("AudioPlayer");
                go.transform.SetParent(poolRoot.transform, false);
                go.AddComponent<AudioSource>();
                player = go.AddComponent<AudioPlayer>();
                player.audioSource = go.GetComponent<AudioSource>();
                pool.Add(player);
            }
            player.IsInPool = false;
            return player;
        }

        /// <summary>
        /// Starts the asset's clip at the given volume (times the asset's own) and pitch, in 3D at
        /// the position when one is given.
        /// </summary>
        public void Play(AudioAsset asset, Vector3? position, float volume, float pitch)
        {
            Asset = asset;
            name = "AudioPlayer " + asset.name;
            this.volume = volume;
            fadeTimer = null;
            stopAfterFade = false;
            audioSource.spatialBlend = position.HasValue ? 1f : 0f;
            transform.position = position ?? Vector3.zero;
            audioSource.clip = asset.Clip;
            audioSource.loop = asset.Loop;
            audioSource.pitch = pitch;
            ApplyVolume();
            audioSource.Play();
        }

        public void SetVolume(float volume)
        {
            this.volume = volume;
            fadeTimer = null;
            ApplyVolume();
        }

        /// <summary>
        /// Moves the volume to the target over the duration (unscaled time); zero jumps there.
        /// </summary>
        public void FadeVolume(float target, float duration)
        {
            StartFade(target, duration, false);
        }

        public void FadeOutAndStop(float duration)
        {
            StartFade(0f, duration, true);
        }

        public void Stop()
        {
            if (IsInPool)
            {
                return;
            }
            audioSource.Stop();
            fadeTimer = null;
            IsInPool = true;
        }

        protected void Update()
        {
            if (IsInPool)
            {
                return;
            }
            UpdateFade();
            if (!IsInPool && !audioSource.isPlaying)
            {
                Stop();
            }
        }

        private void StartFade(float target, float duration, bool stop)
        {
            fadeFrom = volume;
            fadeTo = target;
            fadeTimer = new Timer(duration, true);
            stopAfterFade = stop;
            UpdateFade();
        }

        private void UpdateFade()
        {
            if (fadeTimer != null)
            {
                volume = Mathf.Lerp(fadeFrom, fadeTo, fadeTimer.progress);
                if (fadeTimer.expired)
                {
                    fadeTimer = null;
                    if (stopAfterFade)
                    {
                        Stop();
                        return;
                    }
                }
            }
            ApplyVolume();
        }

        private void ApplyVolume()
        {
            if (audioSettings == null)
            {
                audioSettings = GlobalServiceLocator.Instance.Get<AudioSettingsService>();
            }
            audioSource.volume = volume * (Asset != null ? Asset.Volume : 1f);
            audioSource.mute = Asset != null && audioSettings.Mutes(Asset);
        }
    }
}
