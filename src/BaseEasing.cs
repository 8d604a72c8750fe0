/*
 * Maps a 0..1 progress value onto a curve between a start and an end value, with one case per
 * EasingType. Every formula works on b = start, c = end minus start and a duration d fixed at 1,
 * so time is the normalized progress. The Vector2 and Vector3 overloads ease each axis on its own
 * with the same curve and time.
 */
using UnityEngine;

namespace Game
{
    public static class BaseEasing
    {
        public enum EasingType
        {
            Linear,
            Smooth,
            EaseInQuad,
            EaseOutQuad,
            EaseInOutQuad,
            EaseInCubic,
            EaseOutCubic,
            EaseInOutCubic,
            EaseInQuart,
            EaseOutQuart,
            EaseInOutQuart,
            EaseInQuint,
            EaseOutQuint,
            EaseInOutQuint,
            EaseInSine,
            EaseOutSine,
            EaseInOutSine,
            EaseInExpo,
            EaseOutExpo,
            EaseInOutExpo,
            EaseInCirc,
            EaseOutCirc,
            EaseInOutCirc,
            EaseInBack,
            EaseOutBack,
            EaseInOutBack,
            EaseInElastic,
            EaseOutElastic,
            EaseInOutElastic,
            EaseInBounce,
            EaseOutBounce,
            EaseInOutBounce
        }
        /// <summary>
        /// Only Smooth and the default branch, which Linear falls into, use Unity helpers that
        /// clamp time; the other curves use time as given, so values outside 0..1 extend the curve
        /// beyond its ends.
        /// </summary>
        public static float Ease(EasingType type, float startValue, float endValue, float time)
        {
            var b = startValue;
            var c = endValue - startValue;
            var d = 1f;
            var t = time;

            float output;

            switch (type)
            {
                case EasingType.Smooth:
                    return Mathf.SmoothStep(startValue, endValue, time);

                case EasingType.EaseInQuad:
                    t /= d;
                    return c * (t * t) + b;

                case EasingType.EaseOutQuad:
                    t /= d;
                    return -c * t * (t - 2) + b;

                // In-out cases divide by d / 2, so t runs 0..2 and t < 1 is the first half.
                // Example at time 0.75: t becomes 1.5, then 0.5 after the decrement, giving -c/2 *
                // (0.5 * -1.5 - 1) = 0.875c.
                case EasingType.EaseInOutQuad:
                    t /= d / 2;
                    if (t < 1)
                    {
                        return c / 2 * t * t + b;
                    }

                    t--;
                    return -c / 2 * ((t) * (t - 2) - 1) + b;

                case EasingType.EaseInCubic:
                    t /= d;
                    return c * t * t * t + b;

                // Out cases shift t to t - 1 so it runs from -1 to 0; at time 1 the cubic term is
                // 0 and the result is b + c.
                case EasingType.EaseOutCubic:
                    t /= d;
                    t--;
                    return c * (t * t * t + 1) + b;

                case EasingType.EaseInOutCubic:
                    t /= d / 2;
                    if (t < 1)
                    {
                        return c / 2 * t * t * t + b;
                    }

                    t -= 2;
                    return (c / 2 * (t * t * t + 2) + b);

                case EasingType.EaseInQuart:
                    t /= d;
                    return c * t * t * t * t + b;

                case EasingType.EaseOutQuart:
                    t /= d;
                    t--;
                    return -c * (t * t * t * t - 1) + b;

                case EasingType.EaseInOutQuart:
                    t /= d / 2;
                    if (t < 1)
                    {
                        return c / 2 * t * t * t * t + b;
                    }

                    t -= 2;
                    return -c / 2 * (t * t * t * t - 2) + b;

                case EasingType.EaseInQuint:
                    t /= d;
                    return c * t * t * t * t * t + b;

                case EasingType.EaseOutQuint:
                    t /= d;
                    t--;
                    return c * (t * t * t * t * t + 1) + b;

                case EasingType.EaseInOutQuint:
                    t /= d / 2;
                    if (t < 1)
                    {
                        return c / 2 * t * t * t * t * t + b;
                    }

                    t -= 2;
                    return c / 2 * (t * t * t * t * t + 2) + b;

                case EasingType.EaseInSine:
                    return -c * Mathf.Cos(t / d * (Mathf.PI / 2)) + c + b;

                case EasingType.EaseOutSine:
                    return c * Mathf.Sin(t / d * (Mathf.PI / 2)) + b;

                case EasingType.EaseInOutSine:
                    return -c / 2 * (Mathf.Cos(Mathf.PI * t / d) - 1) + b;

                // At time 0 this returns b + c/1024 rather than exactly b, since 2^-10 is not
                // zero; EaseOutExpo likewise stops c/1024 short of endValue at time 1.
                case EasingType.EaseInExpo:
                    return c * Mathf.Pow(2, 10 * (t / d - 1)) + b;

                case EasingType.EaseOutExpo:
                    return c * (-Mathf.Pow(2, -10 * t / d) + 1) + b;

                case EasingType.EaseInOutExpo:
                    t /= d / 2;
                    if (t < 1)
                    {
                        return c / 2 * Mathf.Pow(2, 10 * (t - 1)) + b;
                    }
                    t--;
                    return c / 2 * (-Mathf.Pow(2, -10 * t) + 2) + b;

                // For time above 1 the square root's argument goes negative, and the result is
                // NaN.
                case EasingType.EaseInCirc:
                    t /= d;
                    return -c * (Mathf.Sqrt(1 - t * t) - 1) + b;

                case EasingType.EaseOutCirc:
                    t /= d;
                    t--;
                    return c * Mathf.Sqrt(1 - t * t) + b;

                case EasingType.EaseInOutCirc:
                    t /= d / 2;
                    if (t < 1)
                    {
                        return -c / 2 * (Mathf.Sqrt(1 - t * t) - 1) + b;
                    }
                    t -= 2;
                    return c / 2 * (Mathf.Sqrt(1 - t * t) + 1) + b;

                // s1 = 1.70158 sets the overshoot: the curve dips below the start before rising,
                // and (s1 + 1) - s1 = 1 makes time 1 land exactly on endValue.
                case EasingType.EaseInBack:
                    float s1 = 1.70158f;
                    output = t * t * ((s1 + 1) * t - s1);
                    return b + c * output;

                // Mirror of EaseInBack around t - 1: at time 0 the bracket is -(s2 + 1) + s2 = -1,
                // so output is 0, and the curve overshoots past endValue before settling.
                case EasingType.EaseOutBack:
                    float s2 = 1.70158f;
                    float t2 = t;
                    t2--;
                    output = 1 + (t2) * t2 * ((s2 + 1) * t2 + s2);
                    return b + c * output;

                // The two halves meet at time 0.5: the first gives 0.25 * 1 * 2 = 0.5 and the
                // second 1 - 0.5 = 0.5.
                case EasingType.EaseInOutBack:
                    float t3 = t;
                    if (t3 < .5)
                    {
                        output = t3 * t3 * (7f * t3 - 2.5f) * 2f;
                    }
                    else
                    {
                        t3--;
                        output = 1f + (t3) * t3 * 2f * (7f * t3 + 2.5f);
                    }
                    return b + c * output;

                // Sin(4.5π) is 1, so time 1 gives exactly endValue, while the t^4 factor keeps the
                // early swings small.
                case EasingType.EaseInElastic:
                    output = t * t * t * t * Mathf.Sin(t * Mathf.PI * 4.5f);
                    return b + c * output;

                // At time 0 the (t - 1)^4 and cosine terms are both 1, giving startValue; the
                // oscillation dies out as time nears 1.
                case EasingType.EaseOutElastic:
                    var t2a = t - 1f;
                    output = 1f - t2a * t2a * t2a * t2a * Mathf.Cos(t * Mathf.PI * 4.5f);
                    return b + c * output;

                // Three pieces: a growing sine below 0.45, a band from 0.45 to 0.55 that passes
                // 0.5 at time 0.5, and a mirrored decaying sine above.
                case EasingType.EaseInOutElastic:
                    float square3;

                    if (t < 0.45)
                    {
                        square3 = t * t;
                        output = 8f * square3 * square3 * Mathf.Sin(t * Mathf.PI * 9f);
                    }
                    else if (t < 0.55f)
                    {
                        output = 0.5f + 0.75f * Mathf.Sin(t * Mathf.PI * 4f);
                    }
                    else
                    {
                        square3 = (t - 1f) * (t - 1f);
                        output = 1f - 8f * square3 * square3 * Mathf.Sin(t * Mathf.PI * 9f);
                    }

                    return b + c * output;

                // The 2^(-6t) envelope shrinks each rebound of |cos(3.5πt)|; at time 1 the cosine
                // is 0, so the result is exactly endValue.
                case EasingType.EaseOutBounce:
                    var period = 3.5f;
                    var amp = Mathf.Pow(2, -6 * t) * Mathf.Abs(Mathf.Cos(t * Mathf.PI * period));
                    output = 1f - amp;
                    return b + c * output;

                // Reverse of EaseOutBounce: rebounds grow with 2^(6(t - 1)), and |sin(3.5π)| = 1
                // makes time 1 reach endValue.
                case EasingType.EaseInBounce:
                    var period2a = 3.5f;
                    var amp2a = Mathf.Pow(2, 6 * (t - 1)) * Mathf.Abs(Mathf.Sin(t * Mathf.PI * period2a));
                    output = amp2a;
                    return b + c * output;

                // Both halves give 8 * 2^-4 * 1 = 0.5 of the change at time 0.5, and sin(7π) = 0
                // makes time 1 land on endValue.
                case EasingType.EaseInOutBounce:
                    var period3a = 7f;
                    var wave3a = Mathf.Abs(Mathf.Sin(t * Mathf.PI * period3a));

                    output = t < .5 ?
                        8 * Mathf.Pow(2, 8 * (t - 1)) * wave3a :
                        1f - 8 * Mathf.Pow(2, -8 * t) * wave3a;
                    return b + c * output;

                default:
                    return Mathf.Lerp(startValue, endValue, time);
            }
        }

        /// <summary>
        /// Each axis is eased independently, so an axis whose start and end match stays fixed.
        /// </summary>
        public static Vector3 Ease(EasingType type, Vector3 startValue, Vector3 endValue, float time)
        {
            return new Vector3
            {
                x = BaseEasing.Ease(type, startValue.x, endValue.x, time),
                y = BaseEasing.Ease(type, startValue.y, endValue.y, time),
                z = BaseEasing.Ease(type, startValue.z, endValue.z, time),
            };
        }

        public static Vector2 Ease(EasingType type, Vector2 startValue, Vector2 endValue, float time)
        {
            return new Vector2
            {
                x = BaseEasing.Ease(type, startValue.x, endValue.x, time),
                y = BaseEasing.Ease(type, startValue.y, endValue.y, time),
            };
        }
    }
}
