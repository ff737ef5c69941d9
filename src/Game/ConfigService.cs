/*
 * Reads pricing, ad count and wait time from Unity RemoteSettings on every property access, and
 * falls back to the constants when a key is absent.
 */
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
    public class ConfigService : IService
    {
        private const int DEFAULT_PRICING = 0;
        private const int DEFAULT_AD_COUNT = 2;
        private const int DEFAULT_MINUTES_TO_WAIT = 64;

        public int Pricing
        {
            get {
                return RemoteSettings.GetInt("pricing", DEFAULT_PRICING);
            }
        }

        public int AdCount
        {
            get
            {
                return RemoteSettings.GetInt("nr_ads", DEFAULT_AD_COUNT);
            }
        }

        public int MinutesToWait
        {
            get
            {
                return RemoteSettings.GetInt("timer", DEFAULT_MINUTES_TO_WAIT);
            }
        }

        /// <summary>
        /// Derived from the remote minutes value; the default of 64 minutes gives 3840 seconds.
        /// </summary>
        public int SecondsToWait
        {
            get
            {
                return MinutesToWait * 60;
            }
        }
    }

}
