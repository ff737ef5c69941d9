/*
 * Checks in a coroutine that the app can reach the network, and optionally that a user is logged
 * in, then reports the outcome through one callback. A fresh ping runs only when the ping server
 * reports no connection or the caller forces one. The wait on that ping is bounded by timeOutTime
 * seconds. Every path through the check ends in exactly one callback call.
 */
using Fenralor.Utils.ErrorHandling;
using Fenralor.Utils.Users;
using UnityEngine;

namespace Fenralor.Utils.Server
{
    public class ConnectionChecker
    {
        public const string ERROR_NO_INTERNET_CONNECTION = "NO_INTERNET_CONNECTION";
        public const string ERROR_NOT_LOGGED_IN = "NOT_LOGGED_IN";

        private ICoroutineService coroutineService;
        private IPingServer pingServer;
        private ILoginService loginService;
        private float timeOutTime;

        public ConnectionChecker(ICoroutineService coroutineService, IPingServer pingServer, ILoginService loginService, float timeOutTime)
        {
            this.coroutineService = coroutineService;
            this.pingServer = pingServer;
            this.loginService = loginService;
            this.timeOutTime = timeOutTime;
        }

        public void CheckConnection(CheckCallback callback, bool requiresLogin, bool forcePing = false)
        {
            coroutineService.StartCoroutine(PerformCheckConnection(callback, requiresLogin, forcePing), GetType().Name + ".CheckConnection", string.Empty);
        }

        private System.Collections.IEnumerator PerformCheckConnection(CheckCallback callback, bool requiresLogin, bool forcePing)
        {
            // Uses real time since startup, so Time.timeScale does not affect the deadline. With
            // timeOutTime 5 at time 100, the check gives up at 105.
            float timeOutLimit = Time.realtimeSinceStartup + timeOutTime;
            if (!pingServer.HasConnection || forcePing)
            {
                // If a ping is already in flight, the check waits on that ping instead of starting
                // another.
                if (!pingServer.IsBusy)
                {
                    pingServer.Ping();
                }
                while (pingServer.IsBusy)
                {
                    if (Time.realtimeSinceStartup >= timeOutLimit)
                    {
                        callback(false, new Error(ERROR_NO_INTERNET_CONNECTION, string.Empty));
                        yield break;
                    }
                    // Polls once per frame until the ping finishes or the deadline passes.
                    yield return null;    
                }

                if (!pingServer.HasConnection)
                {
                    callback(false, new Error(ERROR_NO_INTERNET_CONNECTION, string.Empty));
                    yield break;
                }
            }

            if (requiresLogin)
            {
                if (!loginService.IsLoggedIn)
                {
                    callback(false, new LoginError(loginService));
                    yield break;
                }
            }
            callback(true);
        }

        public delegate void CheckCallback(bool success, Error error = null);
    }
}
