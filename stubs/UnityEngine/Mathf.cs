// Stand-in for the Unity engine (UnityEngine): Mathf, float maths helpers.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Float helpers built on System.Math.
    /// </summary>
    public static class Mathf
    {
        public const float Rad2Deg = 57.29578f;

        public static float Clamp01(float value) { return value < 0f ? 0f : value > 1f ? 1f : value; }
        public static float Min(float a, float b) { return a < b ? a : b; }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static int Max(int a, int b) { return a > b ? a : b; }

        /// <summary>
        /// Throws on an empty array, where Unity returns 0.
        /// </summary>
        public static float Min(params float[] values)
        {
            float m = values[0];
            foreach (float v in values) m = v < m ? v : m;
            return m;
        }

        public static float Max(params float[] values)
        {
            float m = values[0];
            foreach (float v in values) m = v > m ? v : m;
            return m;
        }

        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Floor(float f) { return (float)Math.Floor(f); }
        public static float Round(float f) { return (float)Math.Round(f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }

        /// <summary>The shortest turn from one angle to another, in -180..180 degrees.</summary>
        public static float DeltaAngle(float current, float target)
        {
            // A difference of exactly -180 stays -180 here, where Unity gives 180.
            float delta = (target - current) % 360f;
            if (delta > 180f) delta -= 360f;
            if (delta < -180f) delta += 360f;
            return delta;
        }
    }
}
