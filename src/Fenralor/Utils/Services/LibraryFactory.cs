/*
 * Produces a service by loading an asset from Resources and injecting its dependencies. When no
 * matching asset exists, it logs an error and returns null, so callers must be ready for a null
 * service.
 */
using UnityEngine;
using System;
using Fenralor.Utils.Injection;

namespace Fenralor.Utils.Services
{
    public class LibraryFactory : IServiceFactory<IService>
    {
        private readonly Type type;
        private readonly IDependencyInjector dependencies;

        public LibraryFactory(Type type, IDependencyInjector dependencies)
        {
            this.type = type;
            this.dependencies = dependencies;
        }

        public IService Construct(IServiceLocator serviceLocator)
        {
            // Type.Name has no namespace, so a type Game.Audio.SoundLibrary is looked up as
            // "SoundLibrary". The as-cast yields null if the loaded object is not an IService.
            IService result = Resources.Load(type.Name, type) as IService;

            if (result != null)
            {
                dependencies.Inject(result);
                return result;
            }

            Logger.LogError("[System]", this, "No factory found for type: " + type.Name +
                " that is a ScriptableObject. Attempted to load it automatically from Resources but it was not found.", null);

            return null;
        }
    }
}
