using System;
using Fenralor.Utils.Services;

namespace Fenralor.Utils
{
    /// <summary>
    /// The device's clock, in seconds since 1970-01-01 UTC: the time to go by until a server has told
    /// the real one.
    /// </summary>
    public class CurrentTimeService : IService
    {
        public double Now
        {
            get { return (DateTime.UtcNow - DateTime.UnixEpoch).TotalSeconds; }
        }
    }
}
