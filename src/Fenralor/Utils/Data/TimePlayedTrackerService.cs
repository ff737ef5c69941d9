using Fenralor.Utils.Services;
using UnityEngine;

namespace Fenralor.Utils.Data
{
    /// <summary>
    /// Tracks how long the player has played since the session began (the service is made at start).
    /// </summary>
    public class TimePlayedTrackerService : IService
    {
        private readonly float sessionStart;

        public TimePlayedTrackerService()
        {
            sessionStart = Time.realtimeSinceStartup;
        }

        /// <summary>
        /// Seconds played in this session.
        /// </summary>
        public float SessionTimePlayed
        {
            get { return Time.realtimeSinceStartup - sessionStart; }
        }
    }
}
