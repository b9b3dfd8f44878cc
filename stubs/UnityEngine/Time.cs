// Stand-in for UnityEngine.Time: time advancing once per frame of PlayerLoop.
using System.Diagnostics;

namespace UnityEngine
{
    public static partial class Time
    {
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        static double s_LastFrame = -1;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        /// <summary>When above zero, each frame advances the clock by this much instead of the real time passed.</summary>
        public static float captureDeltaTime { get; set; }
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup => (float)s_Clock.Elapsed.TotalSeconds;
        public static double realtimeSinceStartupAsDouble => s_Clock.Elapsed.TotalSeconds;

        internal static void BeginFrame()
        {
            double now = s_Clock.Elapsed.TotalSeconds;
            float dt = captureDeltaTime > 0f ? captureDeltaTime
                : s_LastFrame < 0 ? 0.02f : Mathf.Min((float)(now - s_LastFrame), maximumDeltaTime);
            s_LastFrame = now;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            frameCount++;
        }
    }
}
