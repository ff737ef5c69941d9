/*
 * The node-graph model: states hold data, a name and outgoing links; links join a source state to
 * a destination state; state machines have a name, a start state and an interaction-blocking flag.
 */
using System.Collections.Generic;

namespace Fenralor.Utils.NodeCore
{
    public interface IState
    {
        StateData Data { get; }

        string Name { get; }

        List<ILink> OutGoingLinks { get; }
    }

    public interface ILink
    {
        LinkData Data { get; }

        State Source { get; }

        State Destination { get; }
    }

    public interface IStateMachineData
    {
        string Name { get; }

        IState Start { get; }

        bool BlockInteraction { get; }
    }
}
