// Stand-in for the Unity engine's AudioSource and AudioType (UnityEngine): written from the game's
// calls. Nothing is heard: the source keeps what it was told to play, and a clip that does not loop
// stops after its length.
namespace UnityEngine
{
    public enum AudioType
    {
        WAV = 20
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;

        bool m_Playing;
        float m_Start;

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

        public void PlayOneShot(AudioClip clip) { }
    }
}
