using UnityEngine;

namespace Fenralor.Utils.Audio
{
    /// <summary>
    /// A sound as the game plays it: its clip, the volume it is played at, whether it loops, and
    /// whether it counts as music (which the SFX-only audio setting mutes).
    /// </summary>
    public class AudioAsset : ScriptableObject
    {
        [SerializeField] private AudioClip clip;
        [SerializeField] [Range(0f, 1f)] private float volume = 1f;
        [SerializeField] private bool loop;
        [SerializeField] private bool music;

        public AudioClip Clip { get { return clip; } }
        public float Volume { get { return volume; } }
        public bool Loop { get { return loop; } }
        public bool Music { get { return music; } }
    }
}
