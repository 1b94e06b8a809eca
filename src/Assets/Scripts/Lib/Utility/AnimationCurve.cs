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
            InQuad, OutQuad, InOutQuad,
            InCubic, OutCubic, InOutCubic,
            InQuart, OutQuart, InOutQuart,
            InQuint, OutQuint, InOutQuint,
            InSine, OutSine, InOutSine,
            InExpo, OutExpo, InOutExpo,
            InCirc, OutCirc, InOutCirc,
        }

        /// <summary>
        /// イージングタイプに対応する補間関数を返す
        /// </summary>
        public static Interpolator GetInterpolator(EaseType easeType)
        {
            switch (easeType)
            {
                case EaseType.InQuad: return EaseInQuadInterpolator;
                case EaseType.OutQuad: return EaseOutQuadInterpolator;
                case EaseType.InOutQuad: return EaseInOutQuadInterpolator;
                case EaseType.InCubic: return EaseInCubicInterpolator;
                case EaseType.OutCubic: return EaseOutCubicInterpolator;
                case EaseType.InOutCubic: return EaseInOutCubicInterpolator;
                case EaseType.InQuart: return EaseInQuartInterpolator;
                case EaseType.OutQuart: return EaseOutQuartInterpolator;
                case EaseType.InOutQuart: return EaseInOutQuartInterpolator;
                case EaseType.InQuint: return EaseInQuintInterpolator;
                case EaseType.OutQuint: return EaseOutQuintInterpolator;
                case EaseType.InOutQuint: return EaseInOutQuintInterpolator;
                case EaseType.InSine: return EaseInSineInterpolator;
                case EaseType.OutSine: return EaseOutSineInterpolator;
                case EaseType.InOutSine: return EaseInOutSineInterpolator;
                case EaseType.InExpo: return EaseInExpoInterpolator;
                case EaseType.OutExpo: return EaseOutExpoInterpolator;
                case EaseType.InOutExpo: return EaseInOutExpoInterpolator;
                case EaseType.InCirc: return EaseInCircInterpolator;
                case EaseType.OutCirc: return EaseOutCircInterpolator;
                case EaseType.InOutCirc: return EaseInOutCircInterpolator;
                default: return LinearInterpolator;
            }
        }

        // 割合を0～1に収め、カーブ f を通して補間する（終端では必ず to を返す）
        private static float Ease(float from, float to, float ratio, Func<float, float> f)
        {
            float t = ratio < 0f ? 0f : ratio;
            if (t >= 1f)
                return to;
            return from + (to - from) * f(t);
        }

        private static float Pow(float t, int n) { return (float)Math.Pow(t, n); }

        // 前半を In、後半を Out とする
        private static float InOut(float t, Func<float, float> inCurve)
        {
            return t < 0.5f ? inCurve(t * 2f) / 2f : 1f - inCurve((1f - t) * 2f) / 2f;
        }

        public static float LinearInterpolator(float from, float to, float ratio) { return Ease(from, to, ratio, t => t); }

        public static float EaseInQuadInterpolator(float from, float to, float ratio) { return Ease(from, to, ratio, t => Pow(t, 2)); }
        public static float EaseOutQuadInterpolator(float from, float to, float ratio) { return Ease(from, to, ratio, t => 1f - Pow(1f - t, 2)); }
        public static float EaseInOutQuadInterpolator(float from, float to, float ratio) { return Ease(from, to, ratio, t => InOut(t, x => Pow(x, 2))); }

        public static float EaseInCubicInterpolator(float from, float to, float ratio) { return Ease(from, to, ratio, t => Pow(t, 3)); }
        public static float EaseOutCubicInterpolator(float from, float to, float ratio) { return Ease(from, to, ratio, t => 1f - Pow(1f - t, 3)); }
        public static float EaseInOutCubicInterpolator(float from, float to, float ratio) { return Ease(from, to, ratio, t => InOut(t, x => Pow(x, 3))); }

        public static float EaseInQuartInterpolator(float from, float to, float ratio) { return Ease(from, to, ratio, t => Pow(t, 4)); }
        public static float EaseOutQuartInterpolator(float from, float to, float ratio) { return Ease(from, to, ratio, t => 1f - Pow(1f - t, 4)); }
        public static float EaseInOutQuartInterpolator(float from, float to, float ratio) { return Ease(from, to, ratio, t => InOut(t, x => Pow(x, 4))); }

        public static float EaseInQuintInterpolator(float from, float to, float ratio) { return Ease(from, to, ratio, t => Pow(t, 5)); }
        public static float EaseOutQuintInterpolator(float from, float to, float ratio) { return Ease(from, to, ratio, t => 1f - Pow(1f - t, 5)); }
        public static float EaseInOutQuintInterpolator(float from, float to, float ratio) { return Ease(from, to, ratio, t => InOut(t, x => Pow(x, 5))); }

        public static float EaseInSineInterpolator(float from, float to, float ratio) { return Ease(from, to, ratio, t => 1f - (float)Math.Cos(t * Math.PI / 2)); }
        public static float EaseOutSineInterpolator(float from, float to, float ratio) { return Ease(from, to, ratio, t => (float)Math.Sin(t * Math.PI / 2)); }
        public static float EaseInOutSineInterpolator(float from, float to, float ratio) { return Ease(from, to, ratio, t => (1f - (float)Math.Cos(t * Math.PI)) / 2f); }

        public static float EaseInExpoInterpolator(float from, float to, float ratio) { return Ease(from, to, ratio, t => t == 0f ? 0f : (float)Math.Pow(2, 10 * t - 10)); }
        public static float EaseOutExpoInterpolator(float from, float to, float ratio) { return Ease(from, to, ratio, t => 1f - (float)Math.Pow(2, -10 * t)); }
        public static float EaseInOutExpoInterpolator(float from, float to, float ratio) { return Ease(from, to, ratio, t => InOut(t, x => x == 0f ? 0f : (float)Math.Pow(2, 10 * x - 10))); }

        public static float EaseInCircInterpolator(float from, float to, float ratio) { return Ease(from, to, ratio, t => 1f - (float)Math.Sqrt(1f - t * t)); }
        public static float EaseOutCircInterpolator(float from, float to, float ratio) { return Ease(from, to, ratio, t => (float)Math.Sqrt(1f - Pow(1f - t, 2))); }
        public static float EaseInOutCircInterpolator(float from, float to, float ratio) { return Ease(from, to, ratio, t => InOut(t, x => 1f - (float)Math.Sqrt(1f - x * x))); }
    }
}
