/*
 * Static easing curves: each function takes start, end and progress t and returns start plus a
 * shaped share of end minus start, so t 0 gives start and t 1 gives end.
 */
using UnityEngine;

namespace Fenralor.Utils.Animations
{
    /// <summary>
    /// Easing curves: each maps progress t (0..1) to a value between start and end.
    /// </summary>
    public static class Easing
    {
        public static float EaseInCubic(float start, float end, float t)
        {
            return start + (end - start) * t * t * t;
        }

        public static float EaseInOutCubic(float start, float end, float t)
        {
            // Doubling t splits the curve at its midpoint: t 0.25 becomes 0.5, giving start plus
            // 0.0625 of the range.
            t *= 2f;
            if (t < 1f)
            {
                return start + (end - start) * 0.5f * t * t * t;
            }
            t -= 2f;
            return start + (end - start) * 0.5f * (t * t * t + 2f);
        }

        public static float EaseInOutSine(float start, float end, float t)
        {
            return start - (end - start) * 0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
        }

        public static float EaseOutQuart(float start, float end, float t)
        {
            // Shifting t by one makes the quartic ease out: t 0.5 gives 0.9375 of the range.
            t -= 1f;
            return start - (end - start) * (t * t * t * t - 1f);
        }
    }
}
