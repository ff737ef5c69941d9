using System;
using Fenralor.Utils;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// The wait between ads. A wait starts when the service is made; when it has run out one more ad
    /// is available and the next wait starts.
    /// </summary>
    public class AdTimerService : IService
    {
        public const int SECONDS_BETWEEN_ADS = 300;

        /// <summary>
        /// A wait started: the seconds it lasts.
        /// </summary>
        public event Action<int> AdTimerStartedEvent = delegate { };

        /// <summary>
        /// A wait ran out: the ads now available and the seconds waited.
        /// </summary>
        public event Action<int, int> AdsAvailableEvent = delegate { };

        private float timerStart;
        private int adsAvailable;

        public AdTimerService(UnityCallbackService callbackService)
        {
            callbackService.UpdateEvent += Update;
            StartTimer();
        }

        public int RemainingSecondsToWait
        {
            get { return Mathf.Max(0, Mathf.CeilToInt(timerStart + SECONDS_BETWEEN_ADS - Time.realtimeSinceStartup)); }
        }

        private void StartTimer()
        {
            timerStart = Time.realtimeSinceStartup;
            AdTimerStartedEvent(SECONDS_BETWEEN_ADS);
        }

        private void Update()
        {
            if (RemainingSecondsToWait > 0)
            {
                return;
            }

            int timeWaited = Mathf.FloorToInt(Time.realtimeSinceStartup - timerStart);
            adsAvailable++;
            StartTimer();
            AdsAvailableEvent(adsAvailable, timeWaited);
        }
    }
}
