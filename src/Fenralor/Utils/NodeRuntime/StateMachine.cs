using System;
using UnityEngine;
using Fenralor.Utils.Injection;
using Fenralor.Utils.NodeCore;
using Fenralor.Utils.Services;

namespace Fenralor.Utils.NodeRuntime
{
    /// <summary>
    /// The serialized reference from a behaviour to the flow graph it runs.
    /// </summary>
    [Serializable]
    public class StateMachine
    {
        [SerializeField]
        private StateMachineData stateMachineData;

        public StateMachineData StateMachineData { get { return stateMachineData; } }

        /// <summary>
        /// Makes the root layer of the graph, injected by the given injector (a new one when none is
        /// given). Unless told to start immediately, Activate leaves entering the start state to the
        /// first UpdateLinks, so the caller can subscribe to the layer's events before it.
        /// </summary>
        public LayerActivator Create(IServiceLocator serviceLocator, bool usePrivateCommunicationChannel = false,
            bool startImmediately = false, DependencyInjector dependencyInjector = null)
        {
            return new LayerActivator(stateMachineData, serviceLocator, dependencyInjector ?? new DependencyInjector(serviceLocator),
                usePrivateCommunicationChannel, startImmediately);
        }

        public LayerActivator CreateAndActivate(IServiceLocator serviceLocator, bool usePrivateCommunicationChannel = false,
            bool startImmediately = false, DependencyInjector dependencyInjector = null)
        {
            LayerActivator activator = Create(serviceLocator, usePrivateCommunicationChannel, startImmediately, dependencyInjector);
            activator.Activate();
            return activator;
        }
    }
}
