/*
 * A disposable service that pings a server for the server time and the connection state. Listeners
 * receive the instance together with the result. PingCompletedEvent carries success and the server
 * time, and ConnectionStatusChangedEvent carries the new connection state.
 */
using System;
using Fenralor.Utils.Services;
namespace Fenralor.Utils.Server
{
    public delegate void PingCompletedHandler(IPingServer instance, bool success, double serverTime);
    public delegate void ConnectionStatusChangedHandler(IPingServer instance, bool hasConnection);

    public interface IPingServer : IService, IDisposable
    {
        event ConnectionStatusChangedHandler ConnectionStatusChangedEvent;
        event PingCompletedHandler PingCompletedEvent;

        bool IsBusy { get; }
        double ServerTime { get; }
        double TimeNow { get; }
        bool HasConnection { get; }
        bool HasRetrievedServerTime { get; }
        void Ping();
    }
}
