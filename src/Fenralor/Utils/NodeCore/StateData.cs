using System;
using System.Collections.Generic;
using UnityEngine;
using Fenralor.Utils.Flow;

namespace Fenralor.Utils.NodeCore
{
    /// <summary>
    /// A state as stored in a StateMachineData: its actions, the scoped services it needs and an
    /// optional view prefab shown while it is active.
    /// </summary>
    [Serializable]
    public class StateData
    {
        [SerializeField]
        private string name;

        [SerializeField]
        private List<Action> actions = new List<Action>();

        [SerializeField]
        [TypeDropdown(typeof(IScopedService))]
        private List<string> scopedServices = new List<string>();

        /// <summary>
        /// Instantiated when the state activates, its components injected, and destroyed when it ends.
        /// </summary>
        [SerializeField]
        private GameObject view;

        public string Name { get { return name; } }
        public List<Action> Actions { get { return actions ?? (actions = new List<Action>()); } }
        public List<string> ScopedServices { get { return scopedServices ?? (scopedServices = new List<string>()); } }
        public GameObject View { get { return view; } }
    }

    /// <summary>
    /// A link between two states, by name, with the rules that must all hold to take it. A link with no
    /// destination closes its layer.
    /// </summary>
    [Serializable]
    public class LinkData
    {
        [SerializeField]
        private string from;

        [SerializeField]
        private string to;

        [SerializeField]
        private List<Rule> rules = new List<Rule>();

        public string From { get { return from; } }
        public string To { get { return to; } }
        public List<Rule> Rules { get { return rules ?? (rules = new List<Rule>()); } }
    }
}
