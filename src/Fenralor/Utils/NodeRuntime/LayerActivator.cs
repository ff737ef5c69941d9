using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Fenralor.Utils.Events;
using Fenralor.Utils.Flow;
using Fenralor.Utils.Injection;
using Fenralor.Utils.NodeCore;
using Fenralor.Utils.Services;
using Object = UnityEngine.Object;

namespace Fenralor.Utils.NodeRuntime
{
    /// <summary>
    /// Runs one layer of a flow: enters a state (starting the scoped services it requests, injecting and
    /// activating the rules of its links, then its actions, then showing its view), and on each
    /// UpdateLinks takes the first link whose rules are all valid. Layers pushed on top of it run beside
    /// it; their state and layer events are reported on every layer below them too.
    /// </summary>
    public class LayerActivator : ILayerActivator
    {
        public event LayerActivatedHandler OnLayerActivated;
        public event LayerDeactivatedHandler OnLayerDeactivated;
        public event StateActivatedHandler OnStateActivated;
        public event StateDeactivatedHandler OnStateDeactivated;

        private readonly IStateMachineData data;
        private readonly IServiceLocator serviceLocator;
        private readonly IDependencyInjector dependencyInjector;
        private readonly IEventDispatcher communicationChannel;
        private readonly bool ownsCommunicationChannel;
        private readonly bool startImmediately;
        private readonly LayerActivator parent;
        private readonly List<LayerActivator> children = new List<LayerActivator>();
        private readonly List<IScopedService> scopedServices = new List<IScopedService>();
        private readonly Dictionary<Type, object> classScopes = new Dictionary<Type, object>();

        private bool active;
        private IState currentState;
        private List<Fenralor.Utils.NodeCore.Action> actions = new List<Fenralor.Utils.NodeCore.Action>();
        private List<KeyValuePair<ILink, List<Rule>>> links = new List<KeyValuePair<ILink, List<Rule>>>();
        private List<MonoBehaviour> viewComponents = new List<MonoBehaviour>();
        private GameObject view;
        /// <summary>The input togglers turned off while a pushed layer blocks interaction; null while none does.</summary>
        private HashSet<IInputToggler> blockedTogglers;

        /// <summary>
        /// The layer uses the IEventDispatcher and CallbackModule found among the injector's injectables,
        /// creating them when missing (always a new dispatcher with a private channel), and adds itself as
        /// the ILayerActivator.
        /// </summary>
        public LayerActivator(IStateMachineData data, IServiceLocator serviceLocator, IDependencyInjector dependencyInjector,
            bool usePrivateCommunicationChannel = false, bool startImmediately = true, LayerActivator parent = null)
        {
            this.data = data;
            this.serviceLocator = serviceLocator;
            this.dependencyInjector = dependencyInjector;
            this.startImmediately = startImmediately;
            this.parent = parent;

            communicationChannel = dependencyInjector.GetInjectable<IEventDispatcher>();
            if (usePrivateCommunicationChannel || communicationChannel == null)
            {
                communicationChannel = new EventDispatcher("Layer: " + data.Name);
                ownsCommunicationChannel = true;
                dependencyInjector.ReplaceInjectable<IEventDispatcher>(communicationChannel);
            }
            dependencyInjector.ReplaceInjectable<ILayerActivator>(this);

            CallbackModule callbackModule = dependencyInjector.GetInjectable<CallbackModule>();
            if (callbackModule == null)
            {
                callbackModule = new CallbackModule(serviceLocator.Get<UnityCallbackService>());
                dependencyInjector.AddInjectable(callbackModule);
            }
            InterfaceInjector = new InterfaceInjector(dependencyInjector, callbackModule);
        }

        public IInterfaceInjector InterfaceInjector { get; private set; }
        public string Name { get { return data.Name; } }
        public int Depth { get { return parent == null ? 0 : parent.Depth + 1; } }
        public ILink PreviousLink { get; private set; }

        /// <summary>
        /// The topmost layer pushed on this one, or this layer when none is.
        /// </summary>
        public ILayerActivator TopLayer
        {
            get { return children.Count > 0 ? children[children.Count - 1].TopLayer : this; }
        }

        /// <summary>
        /// Enters the start state at once, or on the next UpdateLinks when the layer was made not to
        /// start immediately. Does nothing on an active layer.
        /// </summary>
        public void Activate()
        {
            if (active)
            {
                return;
            }
            active = true;
            RaiseLayerActivated(this);
            if (startImmediately)
            {
                Enter(data.Start, null);
            }
        }

        /// <summary>
        /// Closes the layers pushed on this one, leaves the current state and stops the scoped services
        /// the layer started; a pushed layer then raises StateClosedEvent for its parent on the
        /// parent's channel.
        /// </summary>
        public void Deactivate()
        {
            if (!active)
            {
                return;
            }
            for (int i = children.Count - 1; i >= 0; i--)
            {
                children[i].Deactivate();
            }
            if (currentState != null)
            {
                Exit();
            }
            for (int i = scopedServices.Count - 1; i >= 0; i--)
            {
                scopedServices[i].Stop();
            }
            scopedServices.Clear();
            active = false;
            if (parent != null)
            {
                parent.children.Remove(this);
                if (data.BlockInteraction)
                {
                    parent.ToggleInput(true);
                }
            }
            RaiseLayerDeactivated(this, false);
            if (parent != null)
            {
                parent.communicationChannel.Invoke(new StateClosedEvent(parent));
            }
            if (ownsCommunicationChannel)
            {
                communicationChannel.Dispose();
            }
        }

        /// <summary>
        /// Takes the first link of the current state whose rules are all valid (a link without
        /// destination closes the layer); then, when asked, does the same on the layers pushed on it.
        /// </summary>
        public void UpdateLinks(bool includeChildLayers)
        {
            if (!active)
            {
                return;
            }
            if (blockedTogglers != null)
            {
                // What the view made since it was blocked (LevelSelection's buttons, in its Start) is blocked too.
                ToggleInput(false);
            }
            if (currentState == null)
            {
                Enter(data.Start, null);
            }
            else
            {
                ILink link = links.Where(pair => pair.Value.All(rule => rule.Valid)).Select(pair => pair.Key).FirstOrDefault();
                if (link != null)
                {
                    Exit();
                    if (link.Destination == null)
                    {
                        Deactivate();
                    }
                    else
                    {
                        Enter(link.Destination, link);
                    }
                }
            }
            if (includeChildLayers)
            {
                foreach (LayerActivator child in children.ToList())
                {
                    child.UpdateLinks(true);
                }
            }
        }

        /// <summary>
        /// Pushes a layer running the given machine on top of this one. It is injected from a copy of
        /// this layer's injectables, with its own channel when asked for; a machine that blocks
        /// interaction turns off this layer's input togglers until it closes.
        /// </summary>
        public ILayerActivator PushStateMachine(IStateMachineData stateMachineData, bool usePrivateCommunicationChannel = false, bool startImmediately = true)
        {
            IDependencyInjector injector = (IDependencyInjector) dependencyInjector.Clone();
            LayerActivator child = new LayerActivator(stateMachineData, serviceLocator, injector, usePrivateCommunicationChannel, startImmediately, this);
            children.Add(child);
            if (stateMachineData.BlockInteraction)
            {
                ToggleInput(false);
            }
            child.Activate();
            return child;
        }

        /// <summary>
        /// An object this layer keeps for class T, made on first request, for nodes of that class to share.
        /// </summary>
        public object GetClassScope<T>()
        {
            object scope;
            if (!classScopes.TryGetValue(typeof(T), out scope))
            {
                classScopes[typeof(T)] = scope = new Dictionary<string, object>();
            }
            return scope;
        }

        private void Enter(IState state, ILink link)
        {
            currentState = state;
            PreviousLink = link;
            StartScopedServices(state as IScopedServiceRequester);

            links = state.OutGoingLinks.Select(outgoing => new KeyValuePair<ILink, List<Rule>>(outgoing,
                outgoing.Data.Rules.Select(rule => rule.CreateRuntimeCopy()).ToList())).ToList();
            foreach (Rule rule in links.SelectMany(pair => pair.Value))
            {
                InterfaceInjector.Inject(rule);
                rule.OnActivate();
            }

            actions = state.Data.Actions.Select(action => action.CreateRuntimeCopy(state.Name)).ToList();
            foreach (Fenralor.Utils.NodeCore.Action action in actions)
            {
                InterfaceInjector.Inject(action);
                StartScopedServices(action as IScopedServiceRequester);
            }
            if (state.Data.View != null)
            {
                view = Object.Instantiate(state.Data.View);
                // The view lives as long as its state, even across the scene load the state starts.
                Object.DontDestroyOnLoad(view);
                viewComponents = view.GetComponentsInChildren<MonoBehaviour>().ToList();
            }
            // An action may end the state (or the layer) from its OnActivate: the rest then stay idle.
            foreach (Fenralor.Utils.NodeCore.Action action in actions.ToList())
            {
                if (currentState != state)
                {
                    return;
                }
                action.OnActivate();
            }
            if (currentState == state)
            {
                RaiseStateActivated(this, state);
            }
            // The view is injected once the state is activated, so what the activation does (objectives
            // awarded) is done before the screen reads it.
            if (currentState == state)
            {
                viewComponents.ForEach(InterfaceInjector.Inject);
            }
        }

        private void Exit()
        {
            IState state = currentState;
            foreach (Rule rule in links.SelectMany(pair => pair.Value))
            {
                rule.OnDeactivate();
                InterfaceInjector.Remove(rule);
            }
            foreach (Fenralor.Utils.NodeCore.Action action in actions)
            {
                action.OnDeactivate();
                InterfaceInjector.Remove(action);
            }
            if (view != null)
            {
                // The view's components let go of their services in OnDestroy (InputSchemeTutorialSelector), so
                // they are not handed to the injector's remove method. Hidden at once, so that nothing of the old
                // screen acts in the rest of this frame.
                view.SetActive(false);
                Object.Destroy(view);
            }
            links = new List<KeyValuePair<ILink, List<Rule>>>();
            actions = new List<Fenralor.Utils.NodeCore.Action>();
            viewComponents = new List<MonoBehaviour>();
            view = null;
            currentState = null;
            RaiseStateDeactivated(this, state);
        }

        private void StartScopedServices(IScopedServiceRequester requester)
        {
            if (requester == null)
            {
                return;
            }
            foreach (IScopedService service in requester.ScopedServices.Where(service => !IsRunning(service)).ToList())
            {
                scopedServices.Add(service);
                service.Start();
            }
        }

        /// <summary>
        /// Whether this layer or one below it started the service.
        /// </summary>
        private bool IsRunning(IScopedService service)
        {
            return scopedServices.Contains(service) || (parent != null && parent.IsRunning(service));
        }

        private void ToggleInput(bool enable)
        {
            // The view as it is now, not as it was made.
            MonoBehaviour[] shown = view != null ? view.GetComponentsInChildren<MonoBehaviour>() : new MonoBehaviour[0];
            blockedTogglers = enable ? null : blockedTogglers ?? new HashSet<IInputToggler>();
            foreach (IInputToggler toggler in actions.Cast<object>().Concat(shown).OfType<IInputToggler>())
            {
                if (enable) toggler.EnableInput();
                else if (blockedTogglers.Add(toggler)) toggler.DisableInput();
            }
        }

        private void RaiseLayerActivated(ILayerActivator layer)
        {
            if (OnLayerActivated != null) OnLayerActivated(layer);
            if (parent != null) parent.RaiseLayerActivated(layer);
        }

        private void RaiseLayerDeactivated(ILayerActivator layer, bool isChildLayer)
        {
            if (OnLayerDeactivated != null) OnLayerDeactivated(layer, isChildLayer);
            if (parent != null) parent.RaiseLayerDeactivated(layer, true);
        }

        private void RaiseStateActivated(ILayerActivator layer, IState state)
        {
            if (OnStateActivated != null) OnStateActivated(layer, state);
            if (parent != null) parent.RaiseStateActivated(layer, state);
        }

        private void RaiseStateDeactivated(ILayerActivator layer, IState state)
        {
            if (OnStateDeactivated != null) OnStateDeactivated(layer, state);
            if (parent != null) parent.RaiseStateDeactivated(layer, state);
        }
    }
}
