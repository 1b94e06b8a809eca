/*
 * Maps a 0 to 1 ratio onto a value between from and to along an easing curve. GetInterpolator
 * picks the public interpolator for an EaseType, and each interpolator hands its curve to Ease,
 * which clamps the ratio and scales the curve's 0 to 1 output into the from to to range.
 */
using System;

namespace Jalraren.Lib.Utility
{
    /// <summary>
    /// 補間関数 (from から to へ ratio(0～1) の割合で補間した値を返す)
    /// </summary>
    public delegate float Interpolator(float from, float to, float ratio);

    /// <summary>
    /// イージングカーブ
    /// </summary>
    public static class AnimationCurve
    {
        public enum EaseType
        {
            Linear = 0,
            OutQuart,
            InOutQuint,
            InSine, OutSine, InOutSine,
        }

        /// <summary>
        /// イージングタイプに対応する補間関数を返す
        /// </summary>
        public static Interpolator GetInterpolator(EaseType easeType)
        {
            // Linear, and any value outside the enum, fall back to the linear interpolator.
            switch (easeType)
            {
                case EaseType.OutQuart: return EaseOutQuartInterpolator;
                case EaseType.InOutQuint: return EaseInOutQuintInterpolator;
                case EaseType.InSine: return EaseInSineInterpolator;
                case EaseType.OutSine: return EaseOutSineInterpolator;
                case EaseType.InOutSine: return EaseInOutSineInterpolator;
                default: return LinearInterpolator;
            }
        }

        // 割合を0～1に収め、カーブ f を通して補間する（終端では必ず to を返す）
        private static float Ease(float from, float to, float ratio, Func<float, float> f)
        {
            // Every curve here gives 0 at t = 0, so a negative ratio returns from; returning to
            // directly at 1 keeps float error in curves such as sin(π/2) out of the end value.
            float t = ratio < 0f ? 0f : ratio;
            if (t >= 1f)
                return to;
            return from + (to - from) * f(t);
        }

        private static float Pow(float t, int n) { return (float)Math.Pow(t, n); }

        // 前半を In、後半を Out とする
        private static float InOut(float t, Func<float, float> inCurve)
        {
            // Example with the quint curve: t = 0.25 gives 0.5^5/2 = 0.015625, and t = 0.75
            // mirrors it to 1 - 0.015625 = 0.984375.
            return t < 0.5f ? inCurve(t * 2f) / 2f : 1f - inCurve((1f - t) * 2f) / 2f;
        }

        public static float LinearInterpolator(float from, float to, float ratio) { return Ease(from, to, ratio, t => t); }

        /// <summary>
        /// At t = 0.5 this gives 1 - 0.5^4 = 0.9375, so most of the change happens early.
        /// </summary>
        public static float EaseOutQuartInterpolator(float from, float to, float ratio) { return Ease(from, to, ratio, t => 1f - Pow(1f - t, 4)); }

        public static float EaseInOutQuintInterpolator(float from, float to, float ratio) { return Ease(from, to, ratio, t => InOut(t, x => Pow(x, 5))); }

        public static float EaseInSineInterpolator(float from, float to, float ratio) { return Ease(from, to, ratio, t => 1f - (float)Math.Cos(t * Math.PI / 2)); }
        public static float EaseOutSineInterpolator(float from, float to, float ratio) { return Ease(from, to, ratio, t => (float)Math.Sin(t * Math.PI / 2)); }
        public static float EaseInOutSineInterpolator(float from, float to, float ratio) { return Ease(from, to, ratio, t => (1f - (float)Math.Cos(t * Math.PI)) / 2f); }
    }
}
