/*
 * Creates, moves and destroys the pip objects on linkable nodes of the LevelGraph, keeping one pip
 * per single-node element and a list per multi-node element. The graph calls GeneratePips once at
 * construction and UpdatePips after each link rebuild. All pips are hidden or shown together
 * through HideService, and the current Hidden state is applied to every new pip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Fenralor.Utils.Services;

namespace Game
{
    public class PipGenerator : IHideable, IDisposable
    {
        private readonly LevelGraph graph;

        private readonly PipLibrary pipLibrary;
        private readonly HideService hideService;

        /// <summary>
        /// Keyed by element, so each single-node element has at most one pip.
        /// </summary>
        private Dictionary<PuzzleElement, GameObject> generatedSinglePips = new Dictionary<PuzzleElement, GameObject>();
        private Dictionary<PuzzleElement, List<GameObject>> generatedMultiPips = new Dictionary<PuzzleElement, List<GameObject>>();

        public PipGenerator(LevelGraph graph)
        {
            this.graph = graph;

            pipLibrary = GlobalServiceLocator.Instance.Get<PipLibrary>();
            hideService = GlobalServiceLocator.Instance.Get<HideService>();
            hideService.Register(this);
        }

        public bool Hidden { get; private set; }

        /// <summary>
        /// Drops the bookkeeping but does not destroy the pip objects, which stay under the
        /// transforms they were parented to.
        /// </summary>
        public void Dispose()
        {
            hideService.Unregister(this);
            generatedSinglePips.Clear();
            generatedMultiPips.Clear();
        }

        /// <summary>
        /// Multi pips are all rebuilt. Single pips are only created or repositioned, because
        /// existing ones are kept by key.
        /// </summary>
        public void GeneratePips(List<Node> nodes)
        {
            ClearMultiPips();
            for (int i = 0; i < nodes.Count; i++)
            {
                var node = nodes[i];
                if (!node.SourceElement.IsLinkable)
                {
                    continue;
                }

                if (node.SourceElement is MultiNodePuzzleElement)
                {
                    GenerateMultiNodePips(node);
                }
                else
                {
                    GenerateSingleNodePips(node);
                }
            }
        }

        /// <summary>
        /// Multi pips are rebuilt for every linkable multi-node node, dirty or not, and the old
        /// ones are cleared once before the first. Single pips are refreshed only for dirty nodes,
        /// so this must run before the graph clears Dirty.
        /// </summary>
        public void UpdatePips(List<Node> nodes)
        {
            var multiPipsCleaned = false;
            for (int i = 0; i < nodes.Count; i++)
            {
                if (!nodes[i].SourceElement.IsLinkable)
                {
                    continue;
                }

                if (nodes[i].SourceElement is MultiNodePuzzleElement)
                {
                    if(!multiPipsCleaned)
                    {
                        ClearMultiPips();
                        multiPipsCleaned = true;
                    }
                    GenerateMultiNodePips(nodes[i]);
                }
            }

            for (int i = 0; i < nodes.Count; i++) {
                var node = nodes[i];
                // No linkability check here; GenerateSingleNodePips removes the pip of a node that
                // is no longer linkable.
                if (!node.Dirty || nodes[i].SourceElement is MultiNodePuzzleElement) {
                    continue;
                }

                GenerateSingleNodePips(node);
            }
        }

        public void DeletePip(Node node)
        {
            if (generatedSinglePips.ContainsKey(node.SourceElement))
            {
                UnityEngine.Object.Destroy(generatedSinglePips[node.SourceElement]);
                generatedSinglePips.Remove(node.SourceElement);
            }
        }

        private void GenerateSingleNodePips(Node node)
        {
            // By operator precedence this reads: covered from above, or an ISurface that is not
            // walkable, or not linkable. Any of these removes an existing pip.
            if (HasNodeAbove(node) || (node.SourceElement is ISurface && !node.SourceElement.IsWalkable() || !node.SourceElement.IsLinkable))
            {
                if (generatedSinglePips.ContainsKey(node.SourceElement))
                {
                    UnityEngine.Object.Destroy(generatedSinglePips[node.SourceElement]);
                    generatedSinglePips.Remove(node.SourceElement);
                }
                return;
            }

            if (!generatedSinglePips.ContainsKey(node.SourceElement))
            {
                var pip = pipLibrary.GetPip(node.SourceElement);
                // GetPip may return null. Then nothing is stored, and the next update of this node
                // while it is dirty tries again.
                if (pip != null)
                {                
                    pip.transform.SetParent(node.SourceElement.PipTransform);
                    pip.transform.localPosition = Vector3.zero;
                    // The pip sits at the PipTransform origin but keeps a world-axis rotation.
                    pip.transform.rotation = Quaternion.identity;

                    generatedSinglePips.Add(node.SourceElement, pip);
                    pip.SetActive(!Hidden);
                }
            }
            else
            {
                // An existing pip is moved to the PipTransform's world position, and its parent
                // stays unchanged.
                generatedSinglePips[node.SourceElement].transform.position = node.SourceElement.PipTransform.position;
            }
        }

        private void GenerateMultiNodePips(Node multiNode)
        {
            // The list is created even when no pip is returned, so ClearMultiPips can meet an
            // empty entry.
            if (!generatedMultiPips.ContainsKey(multiNode.SourceElement))
            {
                generatedMultiPips.Add(multiNode.SourceElement, new List<GameObject>());
            }
            var pip = pipLibrary.GetPip(multiNode.SourceElement);

            if (pip != null)
            {
				var element = multiNode.SourceElement as MultiNodePuzzleElement;
                var position = multiNode.SurfacePosition;
				// y comes from the element's current SurfaceHeight rather than from the node's
				// cached surface point.
				position.y = element.SurfaceHeight;
                pip.transform.position = position;
                // SetParent keeps the world position just set.
                pip.transform.SetParent(multiNode.SourceElement.transform);
                generatedMultiPips[multiNode.SourceElement].Add(pip);
                pip.SetActive(!Hidden);
            }
        }

        private void ClearMultiPips()
        {
            foreach (var pair in generatedMultiPips)
            {
                for (int i = 0; i < pair.Value.Count; i++)
                {
                    UnityEngine.Object.Destroy(pair.Value[i]);
                }
            }

            generatedMultiPips.Clear();
        }

        /// <summary>
        /// A node is covered when the lowest node above it is neither a start location nor a
        /// checkpoint, and that node floats, sits within the unit cube around this node, or belongs
        /// to water.
        /// </summary>
        private bool HasNodeAbove(Node node)
        {
            var nodeAbove = graph.NodeAbove<PuzzleElement>(node);
            return nodeAbove != null && !(nodeAbove.SourceElement is PlayerStartLocation) && !(nodeAbove.SourceElement is Checkpoint)
                && (nodeAbove.SourceElement.IsFloating() || graph.OnSameNode(node, nodeAbove) || PartOfWater(nodeAbove));
        }

        /// <summary>
        /// Checks every Water element: first whether the node's surface point is inside its
        /// bounding box, then whether the node is one of that water's own nodes.
        /// </summary>
        private bool PartOfWater(Node node)
        {
            for (int i = 0; i < graph.MultiNodeElements.Count; i++)
            {
                var water = graph.MultiNodeElements[i] as Water;
                if (water != null)
                {
                    var boxContains = water.BoundingBox.Contains(node.SurfacePosition);
                    if (boxContains)
                    {
                        return true;
                    }

                    var nodesForWater = graph.GetNodesForMultiNode(water);
                    var waterContains = nodesForWater.Contains(node);
                    if (waterContains)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public void Hide()
        {
            ToggleHide(true);
        }

        public void Show()
        {
            ToggleHide(false);
        }

        /// <summary>
        /// Hidden is recorded so that pips created later match the current state.
        /// </summary>
        private void ToggleHide(bool hide)
        {
            foreach (var pip in generatedSinglePips)
            {
                pip.Value.SetActive(!hide);
            }

            foreach (var pip in generatedMultiPips)
            {
                for (int i = 0; i < pip.Value.Count; i++)
                {
                    pip.Value[i].SetActive(!hide);
                }
            }

            Hidden = hide;
        }
    }
}
