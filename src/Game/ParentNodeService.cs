/*
 * Parents item transforms to the platforms they stand on and records, for each puzzle element,
 * which nodes are attached to it. Movers call MoveItemForReparenting when a move ends, and items
 * the player drops are attached to movable elements beneath them. Start takes the graph from the
 * world and Stop clears the record.
 */
using System.Collections.Generic;
using Fenralor.Utils.Flow;
using UnityEngine;

namespace Game {
    public class ParentNodeService : IScopedService {
        private readonly Player player;
        private readonly World world;

        private LevelGraph graph;

        private readonly Dictionary<PuzzleElement, List<Node>> nodesMappedTo = new Dictionary<PuzzleElement, List<Node>>();

        public ParentNodeService(Player player, World world) {
            this.player = player;
            this.world = world;
        }

        public void Start() {
            graph = world.Graph;

            player.Inventory.ItemLostEvent += OnToolLost;
        }

        public void Stop() {
            player.Inventory.ItemLostEvent -= OnToolLost;
			
			nodesMappedTo.Clear();
		}

        /// <summary>
        /// Creates an empty entry the first time a parent is asked about and returns the live list,
        /// which later Parent and Unparent calls change.
        /// </summary>
        public List<Node> GetChildren(PuzzleElement parent) {
            if (!nodesMappedTo.ContainsKey(parent)) {
                nodesMappedTo.Add(parent, new List<Node>());
            }

            return nodesMappedTo[parent];
        }

        /// <summary>
        /// Unparenting runs first, so a move from one moving platform to another ends parented to
        /// the destination. A move between ordinary surfaces changes nothing.
        /// </summary>
        public void MoveItemForReparenting(Node movingNode, Node source, Node destination) {
            if ((source != null) && (source.SourceElement is IMovingPlatform)) {
                Unparent(movingNode);
            }

            if ((destination != null) && (destination.SourceElement is IMovingPlatform)) {
                Parent(movingNode, destination);
            }
		}

        /// <summary>
        /// A dropped item is attached to each movable node in its vertical column that the graph
        /// reports as on the same node. If several match, the last one processed owns the
        /// transform.
        /// </summary>
        private void OnToolLost(Node item) {
            var nodes = graph.NodesVertical<IMovable>(item, false);

            for (var i = 0; i < nodes.Count; i++) {
                var node = nodes[i];

                if (graph.OnSameNode(item, node, false) && (node.SourceElement is IMovable)) {
                    Parent(item, node);
                }
            }
        }

        private void OnToolGained(Node item) {
            Unparent(item);
        }

        /// <summary>
        /// Uses the platform's OverrideParent when it has one, otherwise the element's
        /// BaseTransform. The child is recorded at most once per parent.
        /// </summary>
        private void Parent(Node child, Node parent) {
            var parentPlatform = parent.SourceElement as IMovingPlatform;
            var parentTransform = (parentPlatform != null) && (parentPlatform.OverrideParent != null)
                ? parentPlatform.OverrideParent
                : parent.SourceElement.BaseTransform;

            child.SourceElement.BaseTransform.SetParent(parentTransform);

            if (!nodesMappedTo.ContainsKey(parent.SourceElement)) {
                nodesMappedTo.Add(parent.SourceElement, new List<Node>());
            }

            if (!nodesMappedTo[parent.SourceElement].Contains(child)) {
                nodesMappedTo[parent.SourceElement].Add(child);
            }
        }

        /// <summary>
        /// Detaches the transform to the scene root and removes the node from every recorded list.
        /// </summary>
        private void Unparent(Node child) {
            child.SourceElement.BaseTransform.parent = null;

            foreach (var pair in nodesMappedTo) {
                if (pair.Value.Contains(child)) {
                    pair.Value.Remove(child);
                }
            }
        }
    }
}
