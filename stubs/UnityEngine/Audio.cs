// Stand-in for the Unity engine's AudioSource and AudioType (UnityEngine): written from the game's
// calls. Nothing is heard: the source keeps what it was told to play, and a clip that does not loop
// stops after its length.
namespace UnityEngine
{
    public enum AudioType
    {
        UNKNOWN = 0,
        ACC = 1,
        AIFF = 2,
        IT = 10,
        MOD = 12,
        MPEG = 13,
        OGGVORBIS = 14,
        S3M = 17,
        WAV = 20,
        XM = 21,
        XMA = 22,
        VAG = 23,
        AUDIOQUEUE = 24
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool mute;

        bool m_Playing;
        float m_Start;

        // The last clip given to PlayOneShot (tests look at what was played).
        public AudioClip lastOneShot { get; private set; }

        public bool isPlaying
        {
            get
            {
                if (!m_Playing) return false;
                if (!loop && (clip == null || Time.time - m_Start >= clip.length)) m_Playing = false;
                return m_Playing;
            }
        }

        public void Play()
        {
            m_Playing = clip != null;
            m_Start = Time.time;
        }

        public void Stop() => m_Playing = false;

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale) => lastOneShot = clip;
    }
}
