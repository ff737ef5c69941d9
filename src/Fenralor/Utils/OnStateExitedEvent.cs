/*
 * Event carrying the state FlowLayerStack just deactivated, raised on global events.
 */
namespace Fenralor.Utils {
using Fenralor.Utils.NodeCore;
using Fenralor.Utils.Events;

	public class OnStateExitedEvent : IEvent {
		public readonly IState State;
		public OnStateExitedEvent(IState state) {
			this.State = state;
		}
	}
}
