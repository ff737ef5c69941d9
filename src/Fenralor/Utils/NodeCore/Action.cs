using System;

namespace Fenralor.Utils.NodeCore
{
    /// <summary>
    /// Something a state does while it is active. The instance stored in the StateMachineData is a
    /// template: each activation of the state runs a fresh copy, injected first, then OnActivate, and
    /// OnDeactivate when the state is left.
    /// </summary>
    [Serializable]
    public abstract class Action
    {
        /// <summary>
        /// The name of the state this action runs in.
        /// </summary>
        public string StateName { get; private set; }

        public virtual void OnActivate()
        {
        }

        public virtual void OnDeactivate()
        {
        }

        protected T Instantiate<T>(T original) where T : UnityEngine.Object
        {
            return UnityEngine.Object.Instantiate(original);
        }

        internal Action CreateRuntimeCopy(string stateName)
        {
            Action copy = (Action) MemberwiseClone();
            copy.StateName = stateName;
            return copy;
        }
    }
}
