using UnityEngine;

namespace Fenralor.Utils.Audio
{
    /// <summary>
    /// A piece of the game's sound logic (footsteps, tracks, ...), an asset in Resources/Audio that
    /// AudioService creates by name and gives a channel to play on.
    /// </summary>
    public abstract class AudioImpl : ScriptableObject
    {
        protected ChanneledAudio channeledAudio;

        /// <summary>
        /// Whether AudioService may drop this implementation when a scene is loaded.
        /// </summary>
        public abstract bool ReadyForCleanup { get; }

        public virtual void Init(ChanneledAudio channeledAudio, object context)
        {
            this.channeledAudio = channeledAudio;
        }

        public virtual void OnCleanup()
        {
        }
    }
}
