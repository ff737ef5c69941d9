// Stand-in for UnityEngine.Events (UnityEvent, UnityAction): the engine can't run here; plain implementation for the project's scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// A list of runtime listeners, called in the order they were added. Listeners are not serialized,
    /// so an Instantiate clone starts with none.
    /// </summary>
    public abstract class UnityEventBase
    {
        private protected readonly List<Delegate> listeners = new List<Delegate>();

        public void RemoveAllListeners() => listeners.Clear();

        private protected void Remove(Delegate call) => listeners.RemoveAll(l => l.Equals(call));
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);

        /// <summary>Calls every listener; a listener added or removed during the call takes effect next time.</summary>
        public void Invoke()
        {
            foreach (Delegate l in listeners.ToArray()) ((UnityAction)l)();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);

        public void Invoke(T0 arg0)
        {
            foreach (Delegate l in listeners.ToArray()) ((UnityAction<T0>)l)(arg0);
        }
    }
}
