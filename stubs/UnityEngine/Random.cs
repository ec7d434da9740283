// Stand-in for the Unity engine's Random (UnityEngine): written from the game's calls.
// A xorshift128 generator seeded from the clock at the start (and at every EngineHost.Reset), as the
// engine seeds its own; Random.InitState seeds it anew (a test that needs a repeatable draw).
namespace UnityEngine
{
    public static class Random
    {
        static uint s0, s1, s2, s3;
        static bool hooked;

        static Random() { Seed(System.Environment.TickCount); }

        static void Seed(int seed)
        {
            s0 = (uint)seed;
            s1 = s0 * 1812433253u + 1u;
            s2 = s1 * 1812433253u + 1u;
            s3 = s2 * 1812433253u + 1u;
            if (!hooked)
            {
                hooked = true;
                EngineHost.Resetting += () => Seed(System.Environment.TickCount);
            }
        }

        static uint Next()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1; s1 = s2; s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        public static void InitState(int seed) => Seed(seed);

        // 0 to 1, both ends included.
        public static float value => (Next() & 0x7FFFFFu) / (float)0x7FFFFF;

        // Float range: both ends included.
        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = value;
            return minInclusive + (maxInclusive - minInclusive) * t;
        }

        // Int range: the upper end is excluded; an empty range gives min.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (maxExclusive > minInclusive)
                return (int)(minInclusive + (long)(Next() % (uint)((long)maxExclusive - minInclusive)));
            return (int)(minInclusive - (long)(Next() % (uint)((long)minInclusive - maxExclusive)));
        }
    }
}
