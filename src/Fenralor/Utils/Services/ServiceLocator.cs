/*
 * Looks up services by generic type or by Type, and adds instances with TrySet. It also registers
 * factories that build a service from the locator, and removes instances, with dispose defaulting
 * to true.
 */
using System;
using Fenralor.Utils.Services.Internal;

namespace Fenralor.Utils.Services
{
    public interface IServiceFactory<out ServiceType> : IServiceFactory where ServiceType : IService
    {
        ServiceType Construct(IServiceLocator serviceLocator);
    }

    public interface IServiceLocator : IDisposable
    {
        T Get<T>() where T : IService;
        IService Get(Type type);

        //Setting
        bool TrySet(IService instance);
        void SetFactory(IServiceFactory factory);

        bool TryRemove(IService instance, bool dispose = true);
    }
}
