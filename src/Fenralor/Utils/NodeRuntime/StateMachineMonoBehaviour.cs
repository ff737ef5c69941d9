using UnityEngine;

namespace Fenralor.Utils.NodeRuntime
{
    /// <summary>
    /// A behaviour that runs a flow graph: its layers' links are updated every frame, and the flow is
    /// deactivated when the behaviour is destroyed.
    /// </summary>
    public abstract class StateMachineMonoBehaviour : MonoBehaviour, IStateMachineContainer
    {
        public abstract StateMachine StateMachine { get; }

        public LayerActivator Activator { get; protected set; }

        public Object SerializationObject { get { return this; } }

        protected virtual void Update()
        {
            if (Activator != null)
            {
                Activator.UpdateLinks(true);
            }
        }

        protected virtual void OnDestroy()
        {
            if (Activator != null)
            {
                Activator.Deactivate();
            }
        }
    }
}
