using System;
using System.Collections.Generic;
using Fenralor.Utils.Events;
using Fenralor.Utils.Flow;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// 
    /// Known problems:
    /// 1. Electrified graph segments are not accounted for via pushables when they are spanning over multiple nodes (like walkways).
    /// 
    /// </summary>
    public class ElectrifyService: IScopedService
    {
        /// <summary>
        /// Per electrifiable, one electricity object is kept for each node, so toggling can reuse
        /// the objects instead of making new ones.
        /// </summary>
        private Dictionary<IElectrifiable, Dictionary<Node, GameObject>> electrifiableToElectricity;

        private readonly GameObject electricityPrefab;

        public ElectrifyService()
        {
            electricityPrefab = Resources.Load<GameObject>("Electricity");
        }

        public void Start()
        {
            electrifiableToElectricity = new Dictionary<IElectrifiable, Dictionary<Node, GameObject>>();
        }

        public void Stop()
        {
            electrifiableToElectricity.Clear();
        }

        /// <summary>
        /// This only hides the objects. It keeps them and the entry, so a later TryElectrify
        /// re-enables them instead of making new ones.
        /// </summary>
        public void StopElectrify(LevelGraph graph, IElectrifiable electrifiable)
        {
            if (electrifiableToElectricity.ContainsKey(electrifiable))
            {
                var existingNodes = electrifiableToElectricity[electrifiable];
                foreach (var pair in existingNodes)
                {
                    pair.Value.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Instantiates electricity object on every node of given electrifiable, and activates if a link from electricity node is present in a node.
        /// </summary>
        /// <param name="graph">game graph</param>
        /// <param name="electrifiable">item to electrify</param>
        public void TryElectrify(LevelGraph graph, IElectrifiable electrifiable)
        {
            List<Node> nodesForMultiNode;
            if(electrifiable as MultiNodePuzzleElement != null)
            {
                nodesForMultiNode = graph.GetNodesForMultiNode((electrifiable as MultiNodePuzzleElement));
            }
            else
            {
                nodesForMultiNode = new List<Node>();
                nodesForMultiNode.Add(graph.GetNode(electrifiable as PuzzleElement));
            }

            // On the first call objects are created and left active. From the second call on, they
            // show only on nodes that have outgoing links.
            if (!electrifiableToElectricity.ContainsKey(electrifiable))
            {
                //first time encounterring this.. create all necessary electricity GameObjects
                electrifiableToElectricity.Add(electrifiable, new Dictionary<Node, GameObject>());

                for (int i = 0; i < nodesForMultiNode.Count; i++)
                {
                   var electricityObject = UnityEngine.Object.Instantiate(electricityPrefab, nodesForMultiNode[i].SurfacePosition,
                        Quaternion.identity);

                    // Objects are parented to the node's element so that they follow it when it
                    // moves.
                    electricityObject.transform.SetParent(nodesForMultiNode[i].SourceElement.transform);

                    electrifiableToElectricity[electrifiable].Add(nodesForMultiNode[i], electricityObject);
                }
            }
            else
            {
                var existingNodes = electrifiableToElectricity[electrifiable];

                //switch electricity for existing nodes
                foreach (var pair in existingNodes)
                {
                    pair.Value.SetActive(graph.GetLinksFrom(pair.Key, false).Count > 0);
                }

                //check if some electrifiable nodes are not yet electrified
                for (int i = 0; i < nodesForMultiNode.Count; i++)
                {
                    if (!existingNodes.ContainsKey(nodesForMultiNode[i]))
                    {
                        var electricityObject =  UnityEngine.Object.Instantiate(electricityPrefab, nodesForMultiNode[i].SurfacePosition,
                          Quaternion.identity);

                        electricityObject.transform.SetParent(nodesForMultiNode[i].SourceElement.transform);

                        existingNodes.Add(nodesForMultiNode[i], electricityObject);
                    }
                }
            }
            
        }
    }
}
