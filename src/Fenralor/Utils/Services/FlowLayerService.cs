/*
 * Service holding the FlowLayerStack that registered itself in Awake; Stack stays null until then.
 */
namespace Fenralor.Utils.Services {
using UnityEngine;
using Fenralor.Utils.NodeCore;
using Fenralor.Utils.Events;
using Fenralor.Utils.Flow;

public class FlowLayerService : IService {
	public FlowLayerStack Stack {get; private set;}

	public void RegisterFlowLayer(FlowLayerStack stack) {
		Stack = stack;
	}
}
}
