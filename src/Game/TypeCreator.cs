/*
 * Gets the types Reflect.AllTypesFrom gives for T once, at construction, and on each CreateAll
 * call builds a fresh instance of each.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Fenralor.Utils;

namespace Game
{
    public class TypeCreator<T>
    {
        private IEnumerable<Type> types;

        public TypeCreator()
        {
            types = Reflect.AllTypesFrom<T>();
        }


        public List<T> CreateAll(Player player, LevelGraph graph)
        {
            List<T> results = new List<T>();
            foreach (Type type in types)
            {
                // Each type needs a constructor taking these two arguments, or Activator throws.
                T instance = (T)Activator.CreateInstance(type, player, graph);
                results.Add(instance);
            }

            return results;
        }
    }
}
