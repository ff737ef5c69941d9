/*
 * Event naming a layer activator; StateClosedRule becomes valid when it names the rule's own
 * activator.
 */
namespace Fenralor.Utils {
using Fenralor.Utils.Events;
using Fenralor.Utils.NodeRuntime;

	public class StateClosedEvent : IEvent {
		public readonly ILayerActivator Activator;
		public StateClosedEvent(ILayerActivator activator) {
			this.Activator = activator;
		}
	}
}
