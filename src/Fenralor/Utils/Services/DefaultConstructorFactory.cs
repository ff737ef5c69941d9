using System;
using System.Runtime.Serialization;
using Fenralor.Utils.Injection;

namespace Fenralor.Utils.Services
{
    public class DefaultConstructorFactory : IServiceFactory<IService>
    {
        private readonly Type type;
        private readonly IDependencyInjector dependencies;

        public DefaultConstructorFactory(Type type, IDependencyInjector dependencies)
        {
            this.type = type;
            this.dependencies = dependencies;
        }

        public IService Construct(IServiceLocator serviceLocator)
        {
            // Interfaces and abstract types have no concrete layout to allocate, so they are
            // rejected before allocation.
            if (type.IsInterface || type.IsAbstract)
            {
                throw new InvalidOperationException("Type: " + type + " cannot be instantiated!");
            }

            // GetUninitializedObject skips every constructor, so field initializers never run and
            // all fields start at their defaults until Inject fills them.
            IService service = (IService) FormatterServices.GetUninitializedObject(type);
            dependencies.Inject(service);
            return service;
        }
    }
}
