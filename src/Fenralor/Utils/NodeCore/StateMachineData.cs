using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Fenralor.Utils.NodeCore
{
    /// <summary>
    /// A flow graph asset: its states and the links between them, with the state it starts in.
    /// </summary>
    public class StateMachineData : ScriptableObject, IStateMachineData
    {
        [SerializeField]
        private string startState;

        [SerializeField]
        private bool blockInteraction;

        [SerializeField]
        private List<StateData> states = new List<StateData>();

        [SerializeField]
        private List<LinkData> links = new List<LinkData>();

        private Dictionary<string, State> graph;

        public string Name { get { return name; } }
        public bool BlockInteraction { get { return blockInteraction; } }

        /// <summary>
        /// The state named as start, or the first state when none is named.
        /// </summary>
        public IState Start
        {
            get
            {
                return Graph[string.IsNullOrEmpty(startState) ? states[0].Name : startState];
            }
        }

        private Dictionary<string, State> Graph
        {
            get
            {
                if (graph == null)
                {
                    graph = states.ToDictionary(data => data.Name, data => new State(data));
                    foreach (LinkData link in links)
                    {
                        State destination = string.IsNullOrEmpty(link.To) ? null : graph[link.To];
                        graph[link.From].OutGoingLinks.Add(new StateLink(link, graph[link.From], destination));
                    }
                }
                return graph;
            }
        }
    }
}
