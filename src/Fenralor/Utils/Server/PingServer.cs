using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

namespace Fenralor.Utils.Server
{
    /// <summary>
    /// Tells whether the server at its URL can be reached: a GET of the URL, every pingInterval
    /// seconds and whenever Ping is called, counts as a connection when it answers within the timeout
    /// with the expected HTTP status. A connecting answer's Date header gives the server time
    /// (seconds since 1970-01-01 UTC).
    /// </summary>
    public class PingServer : IPingServer
    {
        public event ConnectionStatusChangedHandler ConnectionStatusChangedEvent = delegate { };
        public event PingCompletedHandler PingCompletedEvent = delegate { };

        private readonly string url;
        private readonly CurrentTimeService currentTimeService;
        private readonly CoroutineService coroutineService;
        private readonly float timeoutSeconds;
        private readonly int pingInterval;
        private readonly UnityCallbackService unityCallbackService;
        private readonly string expectedStatus;
        private float nextPingTime;
        private float serverTimeReceivedAt;

        public bool IsBusy { get; private set; }
        public double ServerTime { get; private set; }
        public bool HasConnection { get; private set; }
        public bool HasRetrievedServerTime { get; private set; }

        /// <summary>
        /// The server time moved on by the time since it came, or the device's time before any came.
        /// </summary>
        public double TimeNow
        {
            get { return HasRetrievedServerTime ? ServerTime + (Time.realtimeSinceStartup - serverTimeReceivedAt) : currentTimeService.Now; }
        }

        /// <param name="pingOnStart">Ping at once rather than after the first interval.</param>
        public PingServer(string url, CurrentTimeService currentTimeService, CoroutineService coroutineService, float timeoutSeconds, int pingInterval, UnityCallbackService unityCallbackService, bool pingOnStart, string expectedStatus)
        {
            this.url = url;
            this.currentTimeService = currentTimeService;
            this.coroutineService = coroutineService;
            this.timeoutSeconds = timeoutSeconds;
            this.pingInterval = pingInterval;
            this.unityCallbackService = unityCallbackService;
            this.expectedStatus = expectedStatus;
            nextPingTime = pingOnStart ? 0f : Time.realtimeSinceStartup + pingInterval;
            unityCallbackService.UpdateEvent += OnUpdate;
        }

        public void Ping()
        {
            if (IsBusy) return;
            IsBusy = true;
            coroutineService.StartCoroutine(PerformPing(), this, GetType().Name + ".Ping");
        }

        public void Dispose()
        {
            unityCallbackService.UpdateEvent -= OnUpdate;
            coroutineService.StopContext(this);
            IsBusy = false;
        }

        private void OnUpdate()
        {
            if (!IsBusy && Time.realtimeSinceStartup >= nextPingTime)
            {
                Ping();
            }
        }

        private IEnumerator PerformPing()
        {
            float timeOutLimit = Time.realtimeSinceStartup + timeoutSeconds;
            WWW request = new WWW(url);
            while (!request.isDone && Time.realtimeSinceStartup < timeOutLimit)
            {
                yield return null;
            }

            // An answer that came too late, or with another status, is no connection.
            bool success = request.isDone && HTTPResponseHelper.CheckHeadersForHTTPStatus(request.responseHeaders, expectedStatus);
            string date;
            DateTime serverDate;
            if (success && request.responseHeaders.TryGetValue("DATE", out date)
                && DateTime.TryParse(date, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out serverDate))
            {
                ServerTime = (serverDate - DateTime.UnixEpoch).TotalSeconds;
                serverTimeReceivedAt = Time.realtimeSinceStartup;
                HasRetrievedServerTime = true;
            }

            IsBusy = false;
            nextPingTime = Time.realtimeSinceStartup + pingInterval;
            if (success != HasConnection)
            {
                HasConnection = success;
                ConnectionStatusChangedEvent(this, success);
            }
            PingCompletedEvent(this, success, ServerTime);
        }
    }
}
