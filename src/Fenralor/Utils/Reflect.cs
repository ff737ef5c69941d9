/*
 * Collects the types of every non-dynamic assembly loaded in the current AppDomain and filters
 * them down to concrete, closed types that can be assigned to a given base type. Each assembly's
 * types are read only when the result is enumerated, so every enumeration scans them again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Fenralor.Utils
{
    public static class Reflect
    {
        /// <summary>
        /// Every concrete class of the loaded assemblies that can be assigned to T.
        /// </summary>
        public static IEnumerable<Type> AllTypesFrom<T>()
        {
            return AllTypesFrom(typeof(T));
        }

        public static IEnumerable<Type> AllTypesFrom(Type baseType)
        {
            return AllTypes().Where(type => !type.IsAbstract && !type.IsInterface && !type.ContainsGenericParameters && baseType.IsAssignableFrom(type));
        }

        public static IEnumerable<Type> AllTypes()
        {
            return AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(Types);
        }

        private static IEnumerable<Type> Types(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // When some of an assembly's types fail to load, the ones that did load are still
                // returned; the failed ones appear as null entries in e.Types.
                return e.Types.Where(type => type != null);
            }
        }
    }
}
