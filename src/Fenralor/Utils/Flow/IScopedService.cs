using System.Collections.Generic;
using Fenralor.Utils.Services;
namespace Fenralor.Utils.Flow
{
    /// <summary>
    /// A scoped service that can be tied to FlowControl lifecycled
    /// </summary>
    public interface IScopedService : IService
    {
        /// <summary>
        /// Start and Stop are called to follow the lifecycle of the owning flow.
        /// </summary>
        void Start();
        void Stop();
    }

    /// <summary>
    /// An object that requires scoped services to its lifecycle
    /// </summary>
    public interface IScopedServiceRequester
    {
        IEnumerable<IScopedService> ScopedServices { get; }
    }
}
