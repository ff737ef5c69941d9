/*
 * Event carrying the state that FlowLayerStack just activated, raised on global events.
 */
namespace Fenralor.Utils {
	using Fenralor.Utils.NodeCore;
	using Fenralor.Utils.Events;

	public class OnStateEnteredEvent : IEvent {
		public readonly IState State;
		public OnStateEnteredEvent(IState state) {
			this.State = state;
		}
	}
}
