// Stand-in for UnityEngine.Time: simulated time that the player loop moves on by a fixed step each frame.
namespace UnityEngine
{
    public static partial class Time
    {
        internal static double s_Time;
        internal static double s_UnscaledTime;
        internal static double s_Realtime;
        internal static double s_LevelLoadTime;
        internal static double s_FixedTime;
        internal static bool s_InFixedTimeStep;
        private static float s_TimeScale = 1f;
        private static int s_FrameCount;

        public static float time { get { return (float)s_Time; } }
        public static float unscaledTime { get { return (float)s_UnscaledTime; } }
        public static float realtimeSinceStartup { get { return (float)s_Realtime; } }

        /// <summary>
        /// The fixed frame step times the scale; Unity measures real frame time.
        /// </summary>
        public static float deltaTime { get { return s_InFixedTimeStep ? fixedDeltaTime : PlayerLoop.FrameStep * s_TimeScale; } }
        public static float unscaledDeltaTime { get { return PlayerLoop.FrameStep; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Advance(float step)
        {
            s_Time += step * s_TimeScale;
            s_UnscaledTime += step;
            // Steps with the loop, not the wall clock as in Unity.
            s_Realtime += step;
            s_FrameCount++;
        }

        internal static void MarkLevelLoad() { s_LevelLoadTime = s_Time; }

        internal static void ResetState()
        {
            s_Time = 0;
            s_UnscaledTime = 0;
            s_Realtime = 0;
            s_LevelLoadTime = 0;
            s_FixedTime = 0;
            s_TimeScale = 1f;
            s_FrameCount = 0;
            s_InFixedTimeStep = false;
        }
    }
}
