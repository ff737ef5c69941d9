using UnityEngine;

namespace Fenralor.Utils
{
    public static class FrameTimestamp
    {
        /// <summary>
        /// The current frame and game time, to prefix log lines with.
        /// </summary>
        public static string Create()
        {
            return "[frame " + Time.frameCount + ", " + Time.time.ToString("0.00") + "s]";
        }
    }
}
