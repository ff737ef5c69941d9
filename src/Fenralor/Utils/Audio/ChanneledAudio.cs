using System.Collections.Generic;
using UnityEngine;

namespace Fenralor.Utils.Audio
{
    /// <summary>
    /// A channel of sounds with a fixed number of voices: TryPlay gives nothing while all of them
    /// are busy.
    /// </summary>
    public class ChanneledAudio : MonoBehaviour
    {
        [SerializeField]
        private int maxVoices = 8;

        protected List<AudioPlayer> audioPlayers;

        public void Init()
        {
            audioPlayers = new List<AudioPlayer>();
        }

        /// <summary>
        /// Plays the asset in 3D at the position, or not positioned when there is none. Null
        /// without an asset or a free voice.
        /// </summary>
        public AudioPlayer TryPlay(AudioAsset asset, Vector3? position, float volume, float pitch)
        {
            if (asset == null)
            {
                return null;
            }
            audioPlayers.RemoveAll(p => p == null || p.IsInPool);
            if (audioPlayers.Count >= maxVoices)
            {
                return null;
            }
            var player = AudioPlayer.Get();
            player.Play(asset, position, volume, pitch);
            audioPlayers.Add(player);
            return player;
        }
    }
}
