// Stand-in for the Unity engine: UnityEngine.Time, as this project calls it.
using System;
using System.Diagnostics;

namespace UnityEngine
{
    // Follows the real clock: each frame adds the real time since the last one (at most a third of a
    // second, as Unity's maximum delta), scaled by timeScale.
    public sealed class Time
    {
        /// <summary>
        /// Unity's default step, but a constant here with no fixedDeltaTime to set.
        /// </summary>
        internal const double FixedDeltaTime = 0.02;

        private const double MaximumDeltaTime = 1.0 / 3.0;

        private static readonly Stopwatch s_Clock = Stopwatch.StartNew();

        private static double s_LastFrameClock = -1.0;

        private static float s_TimeScale = 1f;

        internal static double s_Time;

        internal static double s_DeltaTime;

        internal static double s_FixedTime;

        internal static bool s_InFixedUpdate;

        internal static int s_FrameCount;

        public static float deltaTime
        {
            get { return (float)(s_InFixedUpdate ? FixedDeltaTime : s_DeltaTime); }
        }

        public static float time
        {
            get { return (float)(s_InFixedUpdate ? s_FixedTime : s_Time); }
        }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = Math.Max(0f, value); }
        }

        internal static void StartClock()
        {
            s_LastFrameClock = s_Clock.Elapsed.TotalSeconds;
        }

        internal static void BeginFrame()
        {
            double now = s_Clock.Elapsed.TotalSeconds;
            if (s_LastFrameClock < 0)
            {
                s_LastFrameClock = now;
            }
            double real = Math.Clamp(now - s_LastFrameClock, 0.0, MaximumDeltaTime);
            s_LastFrameClock = now;
            s_DeltaTime = real * s_TimeScale;
            s_Time += s_DeltaTime;
            s_FrameCount++;
        }

        internal static void Reset()
        {
            s_LastFrameClock = -1.0;
            s_TimeScale = 1f;
            s_Time = 0;
            s_DeltaTime = 0;
            s_FixedTime = 0;
            s_InFixedUpdate = false;
            s_FrameCount = 0;
        }
    }
}
