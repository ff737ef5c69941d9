/*
 * Rule that becomes valid when a StateClosedEvent naming its own layer activator arrives on the
 * injected dispatcher. It subscribes in InjectDependencies rather than on activation, and
 * OnDeactivate unsubscribes. Events for other activators are ignored.
 */
namespace Fenralor.Utils.Flow {
using System;
using UnityEngine;
using Fenralor.Utils.Events;
using Fenralor.Utils.NodeCore;
using Fenralor.Utils.NodeRuntime;


[Filter(NodeFilter.All)]
public class StateClosedRule : Rule {
	private ILayerActivator layerActivator;
	private IEventDispatcher communicationChannel;
	public override bool Valid { get { return receivedPermission; } }
	private bool receivedPermission;


	public void InjectDependencies(ILayerActivator layerActivator, IEventDispatcher communicationChannel) {
		this.layerActivator = layerActivator;
		this.communicationChannel = communicationChannel;
		communicationChannel.Subscribe<StateClosedEvent>(OnStateClosed);
	}

	public override void OnDeactivate() {
		base.OnDeactivate();
		communicationChannel.Unsubscribe<StateClosedEvent>(OnStateClosed);
	}

	private void OnStateClosed(StateClosedEvent evt) {
		if(evt.Activator == layerActivator) {
			receivedPermission = true;
		}
	}
}
}
