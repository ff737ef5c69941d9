/*
 * Fills the parameters of inject methods by reflection. Objects are registered with AddInjectable
 * under a type and an optional identifier. Inject finds every method with the inject name declared
 * on the object's type or any base type. It calls each one with arguments that Resolve picks from
 * those registrations or, failing that, from the service locator. Remove calls the remove method
 * in the same way, but without resolving any arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Fenralor.Utils.Services;

namespace Fenralor.Utils.Injection
{
    /// <summary>
    /// Injects objects through their inject method (InjectDependencies by default): each parameter is
    /// filled from the injectables added here first, then from the services of the locator.
    /// </summary>
    public class DependencyInjector : IDependencyInjector
    {
        /// <summary>
        /// DeclaredOnly returns only one level's methods per GetMethods call, which Call needs
        /// because it walks the base types itself; NonPublic lets inject methods be private.
        /// </summary>
        private const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private readonly IServiceLocator serviceLocator;
        private readonly string injectMethodName;
        private readonly string removeMethodName;
        /// <summary>
        /// Keyed by AddInjectable's type argument, then by identifier; a null identifier is stored
        /// as the empty string.
        /// </summary>
        private readonly Dictionary<Type, Dictionary<string, object>> injectables = new Dictionary<Type, Dictionary<string, object>>();

        public DependencyInjector(IServiceLocator serviceLocator) : this(serviceLocator, "InjectDependencies", null)
        {
        }

        /// <summary>
        /// Remove calls the remove method with every argument left at its default; with no remove method
        /// name Remove does nothing.
        /// </summary>
        public DependencyInjector(IServiceLocator serviceLocator, string injectMethodName, string removeMethodName)
        {
            this.serviceLocator = serviceLocator;
            this.injectMethodName = injectMethodName;
            this.removeMethodName = removeMethodName;
        }

        public T GetInjectable<T>(string identifier = null)
        {
            Dictionary<string, object> byIdentifier;
            object obj;
            // Only the exact registered type matches here, whereas Resolve also accepts assignable
            // types.
            if (injectables.TryGetValue(typeof(T), out byIdentifier) && byIdentifier.TryGetValue(identifier ?? string.Empty, out obj))
            {
                return (T) obj;
            }
            return default(T);
        }

        public void AddInjectable<T>(T obj, string identifier = null)
        {
            Dictionary<string, object> byIdentifier;
            if (!injectables.TryGetValue(typeof(T), out byIdentifier))
            {
                injectables[typeof(T)] = byIdentifier = new Dictionary<string, object>();
            }
            // The key is the static T, so AddInjectable<ICoroutineService>(s) and
            // AddInjectable<CoroutineService>(s) are separate entries. A second add under the same
            // type and identifier throws.
            if (byIdentifier.ContainsKey(identifier ?? string.Empty))
            {
                throw new InvalidOperationException("An injectable of type " + typeof(T).Name + " named '" + identifier + "' is already added");
            }
            byIdentifier[identifier ?? string.Empty] = obj;
        }

        public void ReplaceInjectable<T>(T obj, string identifier = null)
        {
            // Removing first means a replace never hits the duplicate check, and it simply adds
            // when nothing was there.
            RemoveInjectable<T>(identifier);
            AddInjectable(obj, identifier);
        }

        public bool RemoveInjectable<T>(string identifier = null)
        {
            Dictionary<string, object> byIdentifier;
            return injectables.TryGetValue(typeof(T), out byIdentifier) && byIdentifier.Remove(identifier ?? string.Empty);
        }

        public void Inject(object o)
        {
            Call(o, injectMethodName, true);
        }

        public void Remove(object o)
        {
            if (removeMethodName != null)
            {
                Call(o, removeMethodName, false);
            }
        }

        public string Log()
        {
            // Lists each type and identifier, e.g. Camera added unnamed and again as "main" give
            // "DependencyInjector: Camera, Camera 'main'".
            return "DependencyInjector: " + string.Join(", ", injectables.SelectMany(pair => pair.Value.Keys.Select(id => pair.Key.Name + (id.Length > 0 ? " '" + id + "'" : ""))));
        }

        public IInjectorModule Clone()
        {
            DependencyInjector clone = new DependencyInjector(serviceLocator, injectMethodName, removeMethodName);
            foreach (KeyValuePair<Type, Dictionary<string, object>> pair in injectables)
            {
                // Inner dictionaries are copied, so adds and removes on the clone leave this
                // injector unchanged; the registered objects are shared.
                clone.injectables[pair.Key] = new Dictionary<string, object>(pair.Value);
            }
            return clone;
        }

        public void Dispose()
        {
            injectables.Clear();
        }

        /// <summary>
        /// Calls the named method on the object's type and on each of its base types that declares one.
        /// </summary>
        private void Call(object o, string methodName, bool resolve)
        {
            // Goes from the most derived type toward the base and stops before object, so a
            // derived class's inject method runs before its base class's; every overload with the
            // name is called.
            for (Type type = o.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(Methods).Where(m => m.Name == methodName))
                {
                    object[] arguments = method.GetParameters().Select(p => resolve ? Resolve(p) : null).ToArray();
                    method.Invoke(o, arguments);
                }
            }
        }

        private object Resolve(ParameterInfo parameter)
        {
            Dictionary<string, object> byIdentifier;
            if (injectables.TryGetValue(parameter.ParameterType, out byIdentifier))
            {
                object obj;
                // Exact type first: the entry whose identifier equals the parameter name wins,
                // then the unnamed one, then any entry of that type. E.g. a Camera parameter named
                // main, with entries 'main' and unnamed, gets 'main'.
                if (byIdentifier.TryGetValue(parameter.Name, out obj) || byIdentifier.TryGetValue(string.Empty, out obj))
                {
                    return obj;
                }
                return byIdentifier.Values.First();
            }
            foreach (KeyValuePair<Type, Dictionary<string, object>> pair in injectables)
            {
                // Next comes the first registered type the parameter accepts, such as a subclass
                // or implementer of it; types whose entries were all removed are skipped.
                if (parameter.ParameterType.IsAssignableFrom(pair.Key) && pair.Value.Count > 0)
                {
                    return pair.Value.Values.First();
                }
            }
            // A service also stands for the interfaces it implements (IMissionSelector, IMissionLoader).
            if (typeof(IService).IsAssignableFrom(parameter.ParameterType)
                || (parameter.ParameterType.IsInterface && Reflect.AllTypesFrom(parameter.ParameterType).Any(typeof(IService).IsAssignableFrom)))
            {
                return serviceLocator.Get(parameter.ParameterType);
            }
            // When nothing is found, the parameter's own default value is used if it has one, else
            // null.
            return parameter.HasDefaultValue ? parameter.DefaultValue : null;
        }
    }
}
