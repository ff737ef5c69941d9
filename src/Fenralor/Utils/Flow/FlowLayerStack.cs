namespace Fenralor.Utils.Flow {
using UnityEngine;
using System;
using Fenralor.Utils.NodeCore;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using Fenralor.Utils.Injection;
using Fenralor.Utils.NodeRuntime;

/// <summary>
/// This is the main flow stack with the application or game flow.
/// It has ILayers that are active at any time given the conditions defined in the editor.
/// These layers can be popups layers or feature layers that run simultaniously. 
/// </summary>
public class FlowLayerStack : StateMachineMonoBehaviour {
    [SerializeField]
	private StateMachine stateMachine;
	public override StateMachine StateMachine { get { return stateMachine; } }

	private GlobalServiceLocator globalServiceLocator;
	private GlobalEvents globalEvents;

	protected void Awake() {
		globalServiceLocator = GlobalServiceLocator.Instance;
		globalEvents = globalServiceLocator.Get<GlobalEvents>();
		// The stack persists across scene loads, so the service registration made next stays
		// valid.
		DontDestroyOnLoad(gameObject);
		FlowLayerService flowLayerService = globalServiceLocator.Get<FlowLayerService>();
		flowLayerService.RegisterFlowLayer(this);
	}

	protected void Start () {
		// Without data no activator is created, so anything reading Activator must cope with it
		// being unset.
		if(stateMachine.StateMachineData == null){
			return;
		}
		// Every layer of this stack shares one dispatcher named after the machine, injected
		// wherever IEventDispatcher is requested.
		IEventDispatcher communicationChannel = new EventDispatcher("FlowLayerStack: "+stateMachine.StateMachineData.Name);
		DependencyInjector dependencyInjector = new DependencyInjector(globalServiceLocator);
			dependencyInjector.AddInjectable<IEventDispatcher>(communicationChannel);
		Activator = stateMachine.CreateAndActivate(
			GlobalServiceLocator.Instance ,
			dependencyInjector:dependencyInjector);
		// Forwards every state entry and exit to GlobalEvents so code outside the stack can follow
		// the flow.
		Activator.OnStateActivated += (ILayerActivator layer, IState state) => {
			globalEvents.Invoke(new OnStateEnteredEvent(state));
		};
		Activator.OnStateDeactivated += (ILayerActivator layer, IState state) => {
			globalEvents.Invoke(new OnStateExitedEvent(state));
		};
    }

}
}
