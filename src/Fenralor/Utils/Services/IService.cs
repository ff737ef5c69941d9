namespace Fenralor.Utils.Services
{
    /// <summary>
    /// Marks a class that GlobalServiceLocator can create, hold and hand out.
    /// </summary>
    public interface IService
    {
    }
}

namespace Fenralor.Utils.Services.Internal
{
    /// <summary>
    /// Non-generic side of IServiceFactory&lt;T&gt;, so factories of any service type can be stored together.
    /// </summary>
    public interface IServiceFactory
    {
    }
}
