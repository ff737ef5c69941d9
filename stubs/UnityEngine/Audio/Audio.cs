// Stand-in for UnityEngine's AudioClip, AudioSource and AudioListener: the engine can't run here; nothing is heard, but playback position and state are kept.
namespace UnityEngine
{
    /// <summary>A sound asset: only its length is modelled. A blank clip (no asset file) is one second long.</summary>
    public sealed class AudioClip : Object
    {
        [SerializeField] private int m_Samples = 44100;
        [SerializeField] private int m_Frequency = 44100;
        [SerializeField] private int m_Channels = 1;

        private AudioClip() { }

        public int samples => m_Samples;
        public int frequency => m_Frequency;
        public float length => m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f;
    }

    /// <summary>
    /// Plays a clip silently: after Play, time advances with unscaled time until the
    /// clip ends (or wraps, when looping). The position is worked out when read.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_SpatialBlend;
        [SerializeField] private bool m_Loop;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;
        [SerializeField] private bool m_Mute;
        private bool playing;
        private float position;     // seconds into the clip at 'since'
        private float since;        // Time.unscaledTime when position was taken

        public AudioClip clip { get => m_Clip; set { m_Clip = value; playing = false; position = 0f; } }
        public float spatialBlend { get => m_SpatialBlend; set => m_SpatialBlend = Mathf.Clamp01(value); }
        public bool loop { get => m_Loop; set { Sync(); m_Loop = value; } }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float pitch { get => m_Pitch; set => m_Pitch = value; }
        public bool mute { get => m_Mute; set => m_Mute = value; }

        /// <summary>Host-side: told of every Play and of every Stop of a playing source, so the host can show what would be heard.</summary>
        public static event System.Action<AudioSource> Played, Stopped;

        public bool isPlaying { get { Sync(); return playing; } }

        /// <summary>Seconds into the clip.</summary>
        public float time
        {
            get { Sync(); return position; }
            set { Sync(); position = m_Clip != null ? Mathf.Clamp(value, 0f, m_Clip.length) : 0f; }
        }

        /// <summary>The position in samples of the clip.</summary>
        public int timeSamples
        {
            get => m_Clip != null ? (int)(time * m_Clip.frequency) : 0;
            set => time = m_Clip != null && m_Clip.frequency > 0 ? (float)value / m_Clip.frequency : 0f;
        }

        /// <summary>Plays the clip from the start (nothing without a clip).</summary>
        public void Play()
        {
            position = 0f;
            since = Time.unscaledTime;
            playing = m_Clip != null;
            if (playing) Played?.Invoke(this);
        }

        public void Stop()
        {
            if (isPlaying) Stopped?.Invoke(this);
            playing = false;
            position = 0f;
        }

        private void Sync()
        {
            float now = Time.unscaledTime;
            if (playing && m_Clip != null)
            {
                float length = m_Clip.length;
                position += now - since;
                if (position >= length)
                {
                    if (m_Loop && length > 0f) position %= length;
                    else { playing = false; position = 0f; }
                }
            }
            since = now;
        }
    }

    public sealed class AudioListener : Behaviour { }
}
