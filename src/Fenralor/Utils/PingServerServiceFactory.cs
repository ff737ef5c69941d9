/*
 * Builds the PingServer service from services already registered in the locator, with a 10-second
 * ping timeout and a two-minute ping interval.
 */
using System;
using Fenralor.Utils.Server;
using Fenralor.Utils.Services;
using Fenralor.Utils.Services.Internal;

namespace Fenralor.Utils
{
    public class PingServerServiceFactory : IServiceFactory<PingServer>
    {
        public PingServerServiceFactory()
        {
        }

        #region IServiceFactory implementation

        public PingServer Construct(IServiceLocator serviceLocator)
        {   
            CoroutineService coroutineService = serviceLocator.Get<CoroutineService>();
            UnityCallbackService unityCallbackService = serviceLocator.Get<UnityCallbackService>();
            CurrentTimeService currentTimeService = serviceLocator.Get<CurrentTimeService>();
            float timeoutSeconds = 10f;
            // Two minutes converted to whole seconds, which gives 120.
            int pingInterval = (int)TimeSpan.FromMinutes(2.0).TotalSeconds;
            // PING_SERVER_URL points the ping at another server (e.g. one on this machine).
            string url = Environment.GetEnvironmentVariable("PING_SERVER_URL") ?? "https://clients3.google.com/generate_204";
            // The last argument "204" matches the No Content reply the default URL sends. A server
            // named in PING_SERVER_URL is given the same expected code.
            return new PingServer(url, currentTimeService, coroutineService, timeoutSeconds, pingInterval, unityCallbackService, false, "204");
        }

        #endregion
    }
}
