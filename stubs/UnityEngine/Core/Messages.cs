// Stand-in for the engine's message dispatch (Awake, Update, ...): the engine can't run here; methods are found by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Finds and calls message methods by name: any access level, declared on the type or a base type.</summary>
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            lock (cache)
            {
                if (cache.TryGetValue((type, name), out MethodInfo found)) return found;
                for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                {
                    found = t.GetMethod(name, Flags, null, Type.EmptyTypes, null);
                    if (found != null) break;
                }
                cache[(type, name)] = found;
                return found;
            }
        }

        internal static bool Has(Object target, string name) => Find(target.GetType(), name) != null;

        /// <summary>Calls the message if the target has it; exceptions are logged, as the engine does, and do not stop the frame.</summary>
        internal static object Invoke(Object target, string name)
        {
            MethodInfo m = Find(target.GetType(), name);
            return m == null ? null : Call(target, m, null);
        }

        internal static void Send(Object target, string name) => Invoke(target, name);

        /// <summary>The message to each enabled script of the GameObject, as the engine sends OnMouseUp or OnAnimatorMove.</summary>
        internal static void SendToScripts(GameObject gameObject, string name)
        {
            foreach (Component c in gameObject.components.ToArray())
                if (c is MonoBehaviour b && b.isActiveAndEnabled) Send(b, name);
        }

        /// <summary>SendMessage: a method of that name taking the argument, or taking nothing.</summary>
        internal static bool SendWithArgument(Object target, string name, object arg)
        {
            for (Type t = target.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0) { Call(target, m, null); return true; }
                    if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))
                    {
                        Call(target, m, new[] { arg });
                        return true;
                    }
                }
            }
            return false;
        }

        static object Call(Object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }
    }
}
