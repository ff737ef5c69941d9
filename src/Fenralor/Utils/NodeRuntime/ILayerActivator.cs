/*
 * A layer runs a state machine. It can be activated and deactivated, and it raises events when it
 * or one of its states activates or deactivates. It can push a child state machine as a new layer,
 * and it exposes its depth and the link it was entered through. A container ties together the
 * serialization object, the state machine and the concrete activator.
 */
using System;
using UnityEngine;
using Fenralor.Utils.NodeCore;

namespace Fenralor.Utils.NodeRuntime
{
    public interface ILayerActivator
    {
        event LayerActivatedHandler OnLayerActivated;
        event LayerDeactivatedHandler OnLayerDeactivated;

        event StateActivatedHandler OnStateActivated;
        event StateDeactivatedHandler OnStateDeactivated;

        string Name { get; }
        int Depth { get; }

        ILink PreviousLink { get; }

        void Activate();
        void Deactivate();

        /// <summary>
        /// With the default arguments, a pushed machine uses no private communication channel and
        /// starts immediately.
        /// </summary>
        ILayerActivator PushStateMachine(IStateMachineData stateMachineData, 
            bool usePrivateCommunicationChannel = false,
            bool startImmediately = true);

        object GetClassScope<T>();
    }

    public interface IStateMachineContainer
    {
        UnityEngine.Object SerializationObject { get; }
        StateMachine StateMachine { get; }
        LayerActivator Activator { get; }
    }

    public delegate void LayerActivatedHandler(ILayerActivator layer);
    /// <summary>
    /// When an invoker omits isChildLayer, it is passed as true.
    /// </summary>
    public delegate void LayerDeactivatedHandler(ILayerActivator layer, bool isChildLayer = true);
    public delegate void LayerInteractionChangedHandler(ILayerActivator layer, bool interactionEnabled);
    public delegate void StateActivatedHandler(ILayerActivator layerOfState, IState activatedState);
    public delegate void StateDeactivatedHandler(ILayerActivator layerOfState, IState deactivatedState);
}
