/*
 * Keeps the ElectrifyService visuals in line with each electrifiable's Electrified flag. Every
 * Execute calls TryElectrify for flagged elements and StopElectrify for the rest. The list is
 * built the same way as in the electrify logic: unique multi-node elements plus non-multi-node
 * ones.
 */
using System.Collections.Generic;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
    public class ElectrifyVisualisationExecutor : IEnvironmentExecutor
    {
        private readonly List<IElectrifiable> electrifiables;
        private readonly LevelGraph           graph;
        private readonly ElectrifyService     electrifyService;

        public ElectrifyVisualisationExecutor (Player player, LevelGraph graph)
        {
            this.graph = graph;
            electrifyService        = Fenralor.Utils.Services.GlobalServiceLocator.Instance.Get<ElectrifyService>();

            electrifiables = graph.GetUniqueMultiNode<IElectrifiable>();

            List<Node>  electrifiableNodes = graph.GetNodes <IElectrifiable>();

            for (int i = 0; i < electrifiableNodes.Count; i ++)
            {
                if (!(electrifiableNodes[i].SourceElement is MultiNodePuzzleElement))
                {
                    electrifiables.Add (electrifiableNodes[i].SourceElement as IElectrifiable);
                }
            }
        }

        /// <summary>
        /// Constant true because all the work finishes inside Execute.
        /// </summary>
        public bool Completed  => true;
        public bool Final      => true;
        public bool Continuous => false;
        public int  Priority   => 30000;
        public bool First      => !Final;

        public void Execute ()
        {
            // Both calls are made on every run, not only when an element's state changes.
            for (int i = 0; i < electrifiables.Count; i ++)
            {
                if (electrifiables[i].Electrified)
                {
                    electrifyService.TryElectrify(graph, electrifiables[i]);
                }
                else
                {
                    electrifyService.StopElectrify(graph, electrifiables[i]);
                }
            }
        }

        public void Dispose ()
        {

        }
    }
}
