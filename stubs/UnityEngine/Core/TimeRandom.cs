// Stand-in for Unity's Time (a fixed 1/30 s frame, scaled by timeScale; realtime advances 1/30 s a frame so runs repeat exactly)
// and UnityEngine.Random (Unity's xorshift128 generator with a fixed seed unless a run sets one).
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time;
        internal static double s_UnscaledTime;
        internal static double s_Realtime;
        internal static double s_FixedTime;
        internal static float s_DeltaTime = EngineLoop.FrameTime;
        internal static float s_UnscaledDeltaTime = EngineLoop.FrameTime;
        internal static float s_TimeScale = 1f;
        internal static float s_FixedDeltaTime = EngineLoop.FrameTime;
        internal static int s_FrameCount;
        internal static bool s_InFixed;
        internal static double s_LevelLoadTime;

        public static float time { get { return (float)(s_InFixed ? s_FixedTime : s_Time); } }
        public static double timeAsDouble { get { return s_InFixed ? s_FixedTime : s_Time; } }
        public static float deltaTime { get { return s_InFixed ? s_FixedDeltaTime : s_DeltaTime; } }
        public static float unscaledTime { get { return (float)s_UnscaledTime; } }
        public static double unscaledTimeAsDouble { get { return s_UnscaledTime; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
        public static float fixedTime { get { return (float)s_FixedTime; } }
        public static float fixedUnscaledDeltaTime { get { return s_FixedDeltaTime; } }
        /// <summary>
        /// Returns the plain scaled delta with no smoothing, unlike Unity's averaged value. With a
        /// fixed frame length the two only part when timeScale changes.
        /// </summary>
        public static float smoothDeltaTime { get { return s_DeltaTime; } }
        public static float realtimeSinceStartup { get { return (float)s_Realtime; } }
        public static double realtimeSinceStartupAsDouble { get { return s_Realtime; } }
        public static float timeSinceLevelLoad { get { return (float)(s_Time - s_LevelLoadTime); } }
        public static int frameCount { get { return s_FrameCount; } }
        public static bool inFixedTimeStep { get { return s_InFixed; } }
        /// <summary>
        /// Only stored and reset; nothing here caps deltaTime or the number of fixed steps with it.
        /// Unity uses it to limit both.
        /// </summary>
        public static float maximumDeltaTime { get; set; } = 0.33333334f;

        public static float timeScale
        {
            get { return s_TimeScale; }
            set
            {
                if (value < 0f || float.IsNaN(value)) { Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100."); return; }
                s_TimeScale = Math.Min(value, 100f);
            }
        }

        public static float fixedDeltaTime
        {
            get { return s_FixedDeltaTime; }
            set { s_FixedDeltaTime = Math.Max(value, 0.0001f); }
        }

        internal static void ResetState()
        {
            s_Time = s_UnscaledTime = s_Realtime = s_FixedTime = s_LevelLoadTime = 0;
            s_TimeScale = 1f;
            s_FixedDeltaTime = EngineLoop.FrameTime;
            s_DeltaTime = EngineLoop.FrameTime;
            s_UnscaledDeltaTime = EngineLoop.FrameTime;
            s_FrameCount = 0;
            s_InFixed = false;
            maximumDeltaTime = 0.33333334f;
        }

        internal static void BeginFrame()
        {
            s_FrameCount++;
            s_UnscaledDeltaTime = EngineLoop.FrameTime;
            s_DeltaTime = EngineLoop.FrameTime * s_TimeScale;
            s_Time += (double)EngineLoop.FrameTime * s_TimeScale;
            s_UnscaledTime += EngineLoop.FrameTime;
            s_Realtime += EngineLoop.FrameTime;
        }

        // True while another fixed step fits in the game time reached this frame.
        internal static bool NextFixedStep()
        {
            if (s_FixedTime + s_FixedDeltaTime > s_Time + 1E-6) return false;
            s_FixedTime += s_FixedDeltaTime;
            return true;
        }
    }

    public static class Random
    {
        internal const int DefaultSeed = 1;
        static uint s0, s1, s2, s3;
        static int s_Seed;

        static Random() { InitState(DefaultSeed); }

        public struct State
        {
            internal uint s0, s1, s2, s3;
        }

        public static void InitState(int seed)
        {
            s_Seed = seed;
            s0 = (uint)seed;
            s1 = s0 * 1812433253u + 1u;
            s2 = s1 * 1812433253u + 1u;
            s3 = s2 * 1812433253u + 1u;
        }

        [Obsolete("Deprecated. Use InitState() function or Random.state property instead.")]
        public static int seed { get { return s_Seed; } set { InitState(value); } }

        public static State state
        {
            get { return new State { s0 = s0, s1 = s1, s2 = s2, s3 = s3 }; }
            set { s0 = value.s0; s1 = value.s1; s2 = value.s2; s3 = value.s3; }
        }

        static uint NextUInt()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1; s1 = s2; s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        // In [0, 1], both ends included (as Unity's Random.value).
        public static float value { get { return (NextUInt() & 0x7FFFFFu) / 8388607f; } }

        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = value;
            return minInclusive + (maxInclusive - minInclusive) * t;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (minInclusive < maxExclusive)
            {
                uint span = (uint)(maxExclusive - minInclusive);
                return (int)(minInclusive + NextUInt() % span);
            }
            else
            {
                uint span = (uint)(minInclusive - maxExclusive);
                return (int)(minInclusive - NextUInt() % span);
            }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float a = value * Mathf.PI * 2f;
                float r = Mathf.Sqrt(value);
                return new Vector2(r * Mathf.Cos(a), r * Mathf.Sin(a));
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f);
                float a = value * Mathf.PI * 2f;
                float r = Mathf.Sqrt(1f - z * z);
                return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z);
            }
        }

        public static Vector3 insideUnitSphere { get { return onUnitSphere * Mathf.Pow(value, 1f / 3f); } }

        public static Quaternion rotation
        {
            get { return Quaternion.Normalize(new Quaternion(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f))); }
        }

    }
}
