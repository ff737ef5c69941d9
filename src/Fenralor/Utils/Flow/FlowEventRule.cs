/*
 * Rule that becomes valid once an event of a chosen FlowEvent subtype is dispatched. The type is
 * stored as a string name and loaded on demand. InjectDependencies must run first to pick the
 * local or global dispatcher, because OnActivate subscribes to it and OnDeactivate unsubscribes
 * from it.
 */
namespace Fenralor.Utils.Flow {
using System;

using System.Linq;
using UnityEngine;
using Fenralor.Utils.Events;
using Fenralor.Utils.NodeCore;

[Filter(NodeFilter.RootState, NodeFilter.Transition, NodeFilter.TransitionWithState)]
public class FlowEventRule : Rule {
	[TypeDropdown(typeof(FlowEvent))]
	[SerializeField]
	private string eventType;

	[SerializeField]
	private bool globalEvent;

	public Type EventType => !string.IsNullOrEmpty(eventType) ? eventType.LoadType() : null;

	public override bool Valid { get { return receivedPermission; } }

	private bool receivedPermission;
	private IEventDispatcher communicationChannel;

	public override string DisplayName {
		get {
			Type eType = eventType.LoadType();			
			string typeName = (eType == null) ? "<TRUE>" : eType.FullName;
			// For a loaded type Fenralor.Utils.WinEvent the label is "Event: WinEvent"; a name
			// that fails to load shows "Event: <TRUE>".
			return "Event: "+typeName.Split('.').LastOrDefault();
		}
	}

	public void InjectDependencies(IEventDispatcher communicationChannel, GlobalEvents globalEvents) {
		this.communicationChannel = !globalEvent ? communicationChannel : globalEvents;
	}

	public override void OnActivate() {
		base.OnActivate();
		if(!string.IsNullOrEmpty(eventType)) {
			communicationChannel.SubscribeToType(eventType.LoadType(), OnEvent);
		}
	}

	public override void OnDeactivate() {
		base.OnDeactivate();
		if(!string.IsNullOrEmpty(eventType)) {
			communicationChannel.UnsubscribeToType(eventType.LoadType(), OnEvent);
		}
	}

	private void OnEvent() {
		receivedPermission = true;
	}
}
}
