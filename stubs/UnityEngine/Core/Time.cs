// Stand-in for the Unity engine's Time (UnityEngine): written from the game's calls. Every frame of
// EngineHost.Step advances the clocks by EngineHost.FrameTime, so the real-time clock too moves in
// fixed steps and a run repeats exactly.
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time, s_Realtime, s_Delta;
        internal static int s_Frame;
        internal static float s_Fixed = 0.02f;

        public static float deltaTime => (float)s_Delta;
        public static float time => (float)s_Time;
        public static float realtimeSinceStartup => (float)s_Realtime;
        public static int frameCount => s_Frame;

        internal static void Reset()
        {
            s_Time = s_Realtime = s_Delta = 0;
            s_Frame = 0;
        }
    }
}
