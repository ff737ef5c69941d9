/*
 * Builds services by type on demand and caches them in a process-wide singleton locator. Get first
 * tries an exact-type entry, then any cached service that is an instance of the requested type,
 * and only then constructs one. While it constructs, it keeps a stack of the types being built, so
 * a construction that asks again for a type still on that stack throws a CyclicDependencyException
 * naming the chain. Construct maps an interface or abstract type to the first concrete
 * implementation the scan finds, then chooses a factory or a constructor. Services added with
 * TrySet and factories added with SetFactory take part in the same lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Fenralor.Utils.Injection;
using Fenralor.Utils.Services.Internal;
using UnityEngine;

namespace Fenralor.Utils.Services
{
    /// <summary>
    /// Creates each service on its first Get and keeps it: through a registered factory, a class named
    /// "&lt;Service&gt;Factory", LibraryFactory for ScriptableObjects, a constructor whose parameters are
    /// services, or DefaultConstructorFactory. Every new service is then injected from the locator.
    /// </summary>
    public class GlobalServiceLocator : IServiceLocator
    {
        private static GlobalServiceLocator instance;

        public static GlobalServiceLocator Instance
        {
            // Created on first access; Dispose clears it, so the next access builds a new locator
            // with empty caches.
            get { return instance ?? (instance = new GlobalServiceLocator()); }
        }

        private readonly Dictionary<Type, IService> services = new Dictionary<Type, IService>();
        private readonly Dictionary<Type, IServiceFactory> factories = new Dictionary<Type, IServiceFactory>();
        private readonly List<Type> underConstruction = new List<Type>();
        private readonly DependencyInjector injector;

        private GlobalServiceLocator()
        {
            injector = new DependencyInjector(this);
        }

        public T Get<T>() where T : IService
        {
            return (T) Get(typeof(T));
        }

        public IService Get(Type type)
        {
            IService service;
            if (services.TryGetValue(type, out service))
            {
                return service;
            }
            // A request for an interface can return an instance cached under its concrete type;
            // when several match, the dictionary's enumeration order decides.
            service = services.Values.FirstOrDefault(type.IsInstanceOfType);
            if (service != null)
            {
                return service;
            }
            if (underConstruction.Contains(type))
            {
                // If A's constructor needs B and B's needs A, the stack is [A, B] when A is asked
                // for again, giving "Cyclic dependency: A -> B -> A".
                string cycle = string.Join(" -> ", underConstruction.Skip(underConstruction.IndexOf(type)).Select(t => t.Name));
                throw new CyclicDependencyException("Cyclic dependency: " + cycle + " -> " + type.Name);
            }
            underConstruction.Add(type);
            try
            {
                service = Construct(type);
            }
            finally
            {
                // Removed in finally, so a construction that throws does not leave the type marked
                // and cause a later Get to report a cycle.
                underConstruction.Remove(type);
            }
            if (service != null)
            {
                // Cached under the requested type, not the concrete one; a null result is not
                // cached, so the next Get tries to construct again.
                services[type] = service;
                UnityEngine.Debug.Log("[Services] Created " + service.GetType().Name);
            }
            return service;
        }

        public bool TrySet(IService instance)
        {
            // Keyed by the instance's runtime type; an existing entry of that type is kept, and
            // false is returned.
            if (services.ContainsKey(instance.GetType()))
            {
                return false;
            }
            services[instance.GetType()] = instance;
            return true;
        }

        public void SetFactory(IServiceFactory factory)
        {
            // Keyed by the T of the factory's IServiceFactory<T>; a later factory for the same T
            // replaces the earlier one.
            factories[ConstructedType(factory.GetType())] = factory;
        }

        public bool TryRemove(IService instance, bool dispose = true)
        {
            // When no value is this instance, the default pair has a null Key.
            Type key = services.FirstOrDefault(pair => pair.Value == instance).Key;
            if (key == null)
            {
                return false;
            }
            services.Remove(key);
            if (dispose && instance is IDisposable)
            {
                ((IDisposable) instance).Dispose();
            }
            return true;
        }

        /// <summary>
        /// Disposes every disposable service and forgets them all; the next Instance is a new locator.
        /// </summary>
        public void Dispose()
        {
            // The services are copied to a list first, so the loop is unaffected if a Dispose call
            // changes the dictionary.
            foreach (IDisposable disposable in services.Values.OfType<IDisposable>().ToList())
            {
                disposable.Dispose();
            }
            services.Clear();
            factories.Clear();
            if (instance == this)
            {
                instance = null;
            }
        }

        private IService Construct(Type type)
        {
            Type concrete = type;
            if (type.IsInterface || type.IsAbstract)
            {
                // Falls back to the type itself when the scan finds no concrete implementation.
                concrete = Reflect.AllTypesFrom(type).FirstOrDefault() ?? type;
            }

            IServiceFactory factory;
            // A factory registered for the requested type wins over one registered for the
            // concrete type.
            if (!factories.TryGetValue(type, out factory) && !factories.TryGetValue(concrete, out factory))
            {
                // The project's "<Service>Factory" classes: any IServiceFactory<T> building exactly this type.
                Type factoryType = Reflect.AllTypesFrom<IServiceFactory>().FirstOrDefault(f =>
                    f.GetConstructor(Type.EmptyTypes) != null && (ConstructedType(f) == type || ConstructedType(f) == concrete));
                if (factoryType != null)
                {
                    factory = (IServiceFactory) Activator.CreateInstance(factoryType);
                }
            }
            if (factory != null)
            {
                // Factory classes build the service themselves, so it is not injected again here.
                MethodInfo construct = factory.GetType().GetMethod("Construct", new[] { typeof(IServiceLocator) });
                // Calls the public Construct(IServiceLocator) of the factory's runtime type by
                // reflection.
                return (IService) construct.Invoke(factory, new object[] { this });
            }
            if (typeof(ScriptableObject).IsAssignableFrom(concrete))
            {
                return new LibraryFactory(concrete, injector).Construct(this);
            }
            ConstructorInfo constructor = concrete.GetConstructors()
                .OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            if (constructor != null && constructor.GetParameters().Length > 0)
            {
                object[] arguments = constructor.GetParameters().Select(p => (object) Get(p.ParameterType)).ToArray();
                IService service = (IService) constructor.Invoke(arguments);
                injector.Inject(service);
                return service;
            }
            return new DefaultConstructorFactory(concrete, injector).Construct(this);
        }

        private static Type ConstructedType(Type factoryType)
        {
            // Throws when the factory implements no IServiceFactory<T>; when it implements
            // several, the first one GetInterfaces returns is used.
            Type generic = factoryType.GetInterfaces().First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IServiceFactory<>));
            return generic.GetGenericArguments()[0];
        }
    }
}
