/*
 * Abstract base for flow events; FlowEventRule's type dropdown lists its subclasses.
 */
namespace Fenralor.Utils.Flow {
using Fenralor.Utils.Events;


	public abstract class FlowEvent : IEvent {
	}
}
