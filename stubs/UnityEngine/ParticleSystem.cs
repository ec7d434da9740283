// Stand-in for the Unity engine's ParticleSystem (UnityEngine): written from the game's calls.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
