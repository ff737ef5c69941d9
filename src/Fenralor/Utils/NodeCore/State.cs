/*
 * Wraps a StateData as a node of a loaded graph. Its name comes from the data, and its outgoing
 * links start empty until StateMachineData fills them while building its graph. Its scoped
 * services are looked up in the global service locator by type name.
 */
using System.Collections.Generic;
using System.Linq;
using Fenralor.Utils.Flow;
using Fenralor.Utils.Services;

namespace Fenralor.Utils.NodeCore
{
    /// <summary>
    /// A state of a loaded graph; it requests the scoped services named in its data.
    /// </summary>
    public class State : IState, IScopedServiceRequester
    {
        public State(StateData data)
        {
            Data = data;
            OutGoingLinks = new List<ILink>();
        }

        public StateData Data { get; private set; }
        public string Name { get { return Data.Name; } }
        public List<ILink> OutGoingLinks { get; private set; }

        public IEnumerable<IScopedService> ScopedServices
        {
            // Each name is loaded as a type and looked up again on every enumeration; the located
            // object must be an IScopedService, or the cast throws.
            get { return Data.ScopedServices.Select(typeName => (IScopedService) GlobalServiceLocator.Instance.Get(typeName.LoadType())); }
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public class StateLink : ILink
    {
        public StateLink(LinkData data, State source, State destination)
        {
            Data = data;
            Source = source;
            Destination = destination;
        }

        public LinkData Data { get; private set; }
        public State Source { get; private set; }
        public State Destination { get; private set; }
    }
}
