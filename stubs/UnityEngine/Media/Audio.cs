// Stand-in for UnityEngine.AudioClip and AudioSource: silent clips with a length, and a source that
// "plays" for the clip's length (divided by |pitch|) of game time unless it loops.

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private AudioClip() { }

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        /// <summary>Seconds: samples / frequency.</summary>
        public float length { get { return frequency > 0 ? samples / (float)frequency : 0f; } }

        /// <summary>
        /// The stream argument is ignored and no sample data is kept here, whereas Unity's
        /// AudioClip.Create allocates sample data that GetData and SetData read and write.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;
        private bool playing;
        private float played;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public float pitch { get { return m_Pitch; } set { m_Pitch = Mathf.Clamp(value, -3f, 3f); } }

        /// <summary>True from Play until the clip has played out (forever when looping) or Stop.</summary>
        public bool isPlaying { get { return playing; } }

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            playing = true;
            played = 0f;
        }

        public void Stop()
        {
            playing = false;
            played = 0f;
        }

        internal override void EngineOnEnable()
        {
            if (playOnAwake)
            {
                Play();
            }
        }

        internal override void EngineOnDisable()
        {
            Stop();
        }

        internal override void EngineTick(float dt)
        {
            if (!playing)
            {
                return;
            }
            float length = clip != null ? clip.length : 0f;
            played += dt * Mathf.Abs(m_Pitch);
            if (loop && length > 0f)
            {
                played %= length;
            }
            else if (!loop && played >= length)
            {
                Stop();
            }
        }
    }
}
