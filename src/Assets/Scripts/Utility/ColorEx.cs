/*
 * Converts between Unity Color values and integer HSV, with hue in degrees and saturation and
 * value scaled to 0 to 255. ColorHSV.FromHsv(int, int, int) wraps the hue and clamps the other
 * two, then the private float overload does the six-sector conversion. The ColorExtension methods
 * h, s and v compute the reverse. Offset chains both directions to shift a color in HSV space, and
 * ToString2 prints both forms.
 */
using System;
using UnityEngine;

namespace UnityEngine
{
    public static class ColorHSV
    {
       public static Color FromHsv(int h, int s, int v)
        {
            // Wraps the hue into 0 to 359: 370 becomes 10 and -30 becomes 330.
            for( ; h >= 360; h -= 360) {
            }
            for( ; h < 0; h += 360) {
            }
            if( s > 255) {
                s = 255;
            }
            if( s < 0) {
                s = 0;
            }
            if( v > 255) {
                v = 255;
            }
            if( v < 0) {
                v = 0;
            }
            // After wrapping and clamping, the float overload's range checks can no longer throw
            // for input from here.
            return FromHsv(h, s/255.0f, v/255.0f);
        }

        /// <summary>色オブジェクトをHSV形式の色に変換します。</summary>
        /// <param name="h">色相(0～360)</param>
        /// <param name="s">彩度(0.0～1.0)</param>
        /// <param name="v">明度(0.0～1.0)</param>
        /// <returns>HSV形式の色であるColor構造体</returns>
        private static Color FromHsv(float h, float s, float v)
        {
            // Only the int overload calls this, so these checks guard values it has already
            // normalized.
            if (h > 360) throw new ArgumentOutOfRangeException("h", h, "0～360で指定してください。");
            if (h < 0) throw new ArgumentOutOfRangeException("h", h, "0～360で指定してください。");
            if (s > 1) throw new ArgumentOutOfRangeException("s", s, "0.0～1.0で指定してください。");
            if (s < 0) throw new ArgumentOutOfRangeException("s", s, "0.0～1.0で指定してください。");
            if (v > 1) throw new ArgumentOutOfRangeException("v", v, "0.0～1.0で指定してください。");
            if (v < 0) throw new ArgumentOutOfRangeException("v", v, "0.0～1.0で指定してください。");

            Color color = Color.clear;
            if (s == 0)
            {
                //彩度が0の時
                int val = Convert.ToInt16(v * 255.0f);
                color = new Color(val / 255.0f, val / 255.0f, val / 255.0f);
                
            }
            else
            {
                //HをH'に変換
                int hi = (int)Mathf.Floor(h / 60.0f) % 6;
                float f = (h / 60.0f) - hi;
                float p = v * (1.0f - s);
                float q = v * (1.0f - f * s);
                float t = v * (1.0f - (1.0f - f) * s);

                float r = 0.0f, g = 0.0f, b = 0.0f;
                switch (hi)
                {
                    case 0: r = v; g = t; b = p; break;
                    case 1: r = q; g = v; b = p; break;
                    case 2: r = p; g = v; b = t; break;
                    case 3: r = p; g = q; b = v; break;
                    case 4: r = t; g = p; b = v; break;
                    case 5: r = v; g = p; b = q; break;
                }
                // The three-argument constructor gives alpha 1, so Offset drops the source alpha.
                color = new Color(r, g, b);
             }

             return color;
        }
    }

    public static class ColorExtension
    {
        /// <summary>色相</summary>
        public static int h(this Color c)
        {
            float r = 0;
            float min = Mathf.Min(c.r, c.g, c.b);
            float max = Mathf.Max(c.r, c.g, c.b);
            // Black and grays have no defined hue and report 0.
            if (max == 0 || max == min) {
                return 0;
            }

            if (max == c.r) {
                // For (1, 0.5, 0) red is the maximum, so the hue is 60 × 0.5 / 1 = 30.
                r = 60.0f * (c.g - c.b) / (max - min);
            } else if (max == c.g) {
                r = 60.0f * (c.b - c.r) / (max - min) + 120.0f;
            } else if (max == c.b) {
                r = 60.0f * (c.r - c.g) / (max - min) + 240.0f;
            }

            // Red-maximum colors leaning toward blue give a negative angle, moved into 0 to 360
            // here. Rounding can yield 360, which FromHsv wraps back to 0.
            if (r < 0) {
                r += 360.0f;
            }
            return (int)Mathf.Round(r);
        }
        
        /// <summary>彩度</summary>
        public static int s(this Color c)
        {
            float min = Mathf.Min(c.r, c.g, c.b);
            float max = Mathf.Max(c.r, c.g, c.b);
            if (max == 0) {
                return 0;
            }
            // Truncated, not rounded, so a round trip through Offset with zero offsets can lose a
            // step.
            return (int)(255.0f * (max - min) / max);
        }

        /// <summary>明度</summary>
        public static int v(this Color c)
        {
            // Also truncated: a maximum channel of 0.5 gives 127.
            return (int)(255.0f * Mathf.Max(c.r, c.g, c.b));
        }

        /// <summary>色をオフセットつきで複製</summary>
        public static Color Offset(this Color c, int offsetH, int offsetS, int offsetV)
        {
            int h = c.h() + offsetH;
            int s = c.s() + offsetS;
            int v = c.v() + offsetV;
            // Offsets that push s or v out of 0 to 255 are clamped by FromHsv, and the hue wraps
            // around.
            return ColorHSV.FromHsv(h, s, v);
        }
        
        /// <summary>RGBとHSV値の文字列表現を取得</summary>
        public static string ToString2(this Color c)
        {
            return string.Format("R={0}, G={1}, B={2}, H={3}, S={4}, V={5}",c.r, c.g, c.b, c.h(), c.s(), c.v());
        }
    }
}
