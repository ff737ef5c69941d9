using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Fenralor.Utils
{
    public static class StringExtensions
    {
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        /// <summary>
        /// The type of that full name (or, failing that, short name) in the loaded assemblies; null when
        /// there is none.
        /// </summary>
        public static Type LoadType(this string typeName)
        {
            Type type;
            if (string.IsNullOrEmpty(typeName))
            {
                return null;
            }
            if (!types.TryGetValue(typeName, out type))
            {
                type = Type.GetType(typeName)
                    ?? Reflect.AllTypes().FirstOrDefault(t => t.FullName == typeName)
                    ?? Reflect.AllTypes().FirstOrDefault(t => t.Name == typeName);
                types[typeName] = type;
            }
            return type;
        }

        /// <summary>
        /// Whether the type named by the string is the given type or derives from it.
        /// </summary>
        public static bool IsOfType(this string typeName, Type type)
        {
            Type named = typeName.LoadType();
            return named != null && type.IsAssignableFrom(named);
        }

        /// <summary>
        /// Loads the asset the GUID stands for; logs an error and returns null when it can't be found.
        /// </summary>
        public static T Load<T>(this string guid) where T : UnityEngine.Object
        {
            T asset = guid.LoadIfAvailable<T>();
            if (asset == null)
            {
                Debug.LogError("No asset of type " + typeof(T).Name + " for GUID '" + guid + "'");
            }
            return asset;
        }

        /// <summary>
        /// Loads the asset the GUID stands for, or returns null for an empty GUID or a missing asset.
        /// </summary>
        public static T LoadIfAvailable<T>(this string guid) where T : UnityEngine.Object
        {
            string path = string.IsNullOrEmpty(guid) ? null : AssetLookupTable.Instance.MapGUIDToPath(guid);
            return path == null ? null : Resources.Load<T>(path);
        }

        /// <summary>
        /// "RRGGBB" or "RRGGBBAA", with or without a leading '#'.
        /// </summary>
        public static Color HexToColor(this string hex)
        {
            hex = hex.TrimStart('#');
            Func<int, float> channel = i => i + 2 <= hex.Length ? int.Parse(hex.Substring(i, 2), NumberStyles.HexNumber) / 255f : 1f;
            return new Color(channel(0), channel(2), channel(4), channel(6));
        }
    }

    public static class CollectionExtensions
    {
        public static string AllToString(this string[] values)
        {
            return "[" + string.Join(", ", values) + "]";
        }

        public static T Random<T>(this T[] values)
        {
            return values[UnityEngine.Random.Range(0, values.Length)];
        }
    }
}
