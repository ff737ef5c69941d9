/*
 * Builds a service through reflection and injection. Interface and abstract types are rejected,
 * the instance is created with its parameterless constructor, and its dependencies are injected
 * before it is returned. The target type and the injector are fixed when the factory is created.
 */
using System;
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
            // Activator.CreateInstance would fail for these types anyway; checking first gives an
            // error that names the type.
            if (type.IsInterface || type.IsAbstract)
            {
                throw new InvalidOperationException("Type: " + type + " cannot be instantiated!");
            }

            // The default constructor runs, so field initializers and its body take effect before
            // Inject fills the dependencies.
            IService service = (IService) Activator.CreateInstance(type);
            dependencies.Inject(service);
            return service;
        }
    }
}
