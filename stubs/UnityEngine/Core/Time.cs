// Stand-in for the Unity engine's Time (UnityEngine): written from the game's calls. Every frame of
// EngineHost.Step advances the clocks by EngineHost.FrameTime (game time scaled by timeScale), so the
// real-time clock too moves in fixed steps and a run repeats exactly.
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time, s_Unscaled, s_Realtime, s_Delta, s_UnscaledDelta;
        internal static int s_Frame;
        internal static float s_TimeScale = 1f, s_Fixed = 0.02f;

        public static float deltaTime => (float)s_Delta;
        public static float unscaledDeltaTime => (float)s_UnscaledDelta;
        public static float time => (float)s_Time;
        public static float unscaledTime => (float)s_Unscaled;
        public static float realtimeSinceStartup => (float)s_Realtime;
        public static int frameCount => s_Frame;
        public static float timeScale { get => s_TimeScale; set => s_TimeScale = value < 0f ? 0f : value; }
        public static float fixedDeltaTime { get => s_Fixed; set => s_Fixed = value; }

        internal static void Reset()
        {
            s_Time = s_Unscaled = s_Realtime = s_Delta = s_UnscaledDelta = 0;
            s_Frame = 0;
            s_TimeScale = 1f;
            s_Fixed = 0.02f;
        }
    }
}
