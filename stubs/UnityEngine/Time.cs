// Stand-in for UnityEngine.Time: advanced by StandIn.Runtime.Step at a fixed step.
namespace UnityEngine
{
    public sealed class Time
    {
        internal static float s_time, s_deltaTime, s_timeScale = 1f, s_realtime, s_unscaledDeltaTime;
        internal static int s_frameCount;

        public static float time { get { return s_time; } }
        public static float deltaTime { get { return s_deltaTime; } }
        public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }
        public static float realtimeSinceStartup { get { return s_realtime; } }
        public static int frameCount { get { return s_frameCount; } }

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = value < 0f ? 0f : value; }
        }

        internal static void Advance(float step)
        {
            s_frameCount++;
            s_unscaledDeltaTime = step;
            // realtimeSinceStartup only grows by the step passed in here, so it follows simulated
            // frames rather than the wall clock, unlike Unity.
            s_realtime += step;
            s_deltaTime = step * s_timeScale;
            s_time += s_deltaTime;
        }

        internal static void Reset()
        {
            s_time = s_deltaTime = s_realtime = s_unscaledDeltaTime = 0f;
            s_timeScale = 1f;
            s_frameCount = 0;
        }
    }
}
