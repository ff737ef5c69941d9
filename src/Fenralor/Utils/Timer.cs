using UnityEngine;

namespace Fenralor.Utils
{
    /// <summary>
    /// Counts a duration from its creation, on scaled game time or, when unscaled, on real time. As a
    /// bool it is true while the duration has not yet passed.
    /// </summary>
    public class Timer
    {
        private readonly float duration;
        private readonly bool unscaled;
        private readonly float startTime;

        public Timer(float duration, bool unscaled = false)
        {
            this.duration = duration;
            this.unscaled = unscaled;
            startTime = Now;
        }

        private float Now
        {
            get { return unscaled ? Time.unscaledTime : Time.time; }
        }

        /// <summary>
        /// Seconds since the timer started.
        /// </summary>
        public float time
        {
            get { return Now - startTime; }
        }

        public bool expired
        {
            get { return time >= duration; }
        }

        /// <summary>
        /// From 0 at the start to 1 once expired.
        /// </summary>
        public float progress
        {
            get { return duration <= 0f ? 1f : Mathf.Clamp01(time / duration); }
        }

        public static implicit operator bool(Timer timer)
        {
            return timer != null && !timer.expired;
        }
    }
}
