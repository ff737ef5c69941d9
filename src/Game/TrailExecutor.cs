/*
 * Leaves trails under objects that spill as they move. Each environment step starts one DoDrop
 * coroutine per ILeaveTrailable node and reports Completed at once, so the coroutines outlive the
 * step. DoDrop places a smear, adds a trail prefab as a new graph node unless a flammable lies in
 * the node's vertical line, then, frame by frame while the object has momentum, adds a smear and
 * possibly a new trail for each new surface it reaches. At the end the first smear survives only
 * when the object never moved.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Fenralor.Utils.Events;
using Fenralor.Utils;

namespace Game
{
    /// <summary>
    /// Leaves a trail of splashes behind movable objects while they're moving
    /// </summary>
    public class TrailExecutor : IEnvironmentExecutor, IDisposable
    {
        private readonly LevelGraph graph;
        private CoroutineService coroutineService;
        public TrailExecutor(Player player, LevelGraph graph)
        {
            this.graph = graph;
            coroutineService = Fenralor.Utils.Services.GlobalServiceLocator.Instance.Get<Fenralor.Utils.CoroutineService>();
        }
        public int Priority { get { return 99; } }
        public bool Continuous { get { return false; } }
        public bool Completed { get; set; }
        public bool Final { get { return false; } }
        public bool First { get { return !Final; } }

        public void Execute()
        {
            List<Node> leaveTrailables = graph.GetNodes<ILeaveTrailable>();
            if (leaveTrailables.Count > 0)
            {
                for (int i = 0; i < leaveTrailables.Count; i++)
                {
                    coroutineService.StartCoroutine(DoDrop(leaveTrailables[i]), this);
                }
            }

            // Set before any coroutine finishes, so the step does not wait for trails to end.
            Completed = true;
        }
        public void Dispose() { }
        private IEnumerator DoDrop(Node node)
        {
            TrailPrefabsLibrary prefabs = Fenralor.Utils.Services.GlobalServiceLocator.Instance.Get<TrailPrefabsLibrary>();

            ILeaveTrailable trailable = node.SourceElement as ILeaveTrailable;
            Node beneathTrailable = null;
          
            // This first smear marks the starting position; whether it stays is decided after the
            // movement loop.
            ISmear smear = prefabs.InstantiateRandomSmear((ILeaveTrailable)node.SourceElement, node.SourceElement.PipTransform.position, Quaternion.identity).GetComponent<ISmear>();
            Node flammable = GetFlammable(node);
            GameObject spill = null;

            // A flammable in the same vertical line takes the place of the trail prefab; the smear
            // is later parented to it instead.
            if (flammable == null)
            {
                spill = prefabs.InstantiateRandomTrail((ILeaveTrailable)node.SourceElement, node.SourceElement.PipTransform.position, Quaternion.identity);
                PuzzleElement element = spill.GetComponentInChildren<PuzzleElement>();
                // The trail prefab's PuzzleElement becomes a graph node, and AddToTrail records it
                // with the trailable.
                Node newNode = graph.AddNode(element);
                trailable.AddToTrail(newNode);
                smear.Transform.SetParent(spill.transform);
            }

            Node previousBeneathTrailable = null;
            bool moved = false;
            // Runs once per frame for as long as the object keeps momentum.
            while (trailable.HasMomentum)
            {
                moved = true;
                beneathTrailable = graph.NodeBelow<ISurface>(node);

                ISmear smearLate = null;

                // previousBeneathTrailable starts null, so the first frame already smears the
                // starting surface; after that only a change of surface adds one. Sliding across
                // tiles A, B and C gives three smears, one per tile, and the first smear is then
                // destroyed.
                if (beneathTrailable != null && beneathTrailable != previousBeneathTrailable)
                {
                    smearLate = prefabs.InstantiateRandomSmear((ILeaveTrailable)node.SourceElement, node.SourceElement.PipTransform.position, Quaternion.identity).GetComponent<ISmear>();
                    // Flammables are checked again at each new position; without one a fresh trail
                    // prefab is spawned there.
                    flammable = GetFlammable(node);
                    if (flammable == null)
                    {
                        spill = prefabs.InstantiateRandomTrail((ILeaveTrailable)node.SourceElement, node.SourceElement.PipTransform.position, Quaternion.identity);
                        PuzzleElement element = spill.GetComponentInChildren<PuzzleElement>();
                        Node newNode = graph.AddNode(element);
                        trailable.AddToTrail(newNode);
                    }
                    // spill may come from this surface or an earlier one; the smear is registered
                    // with the surface nodes GetNodesInPlusShape returns for a size of 1f.
                    if (spill != null)
                    {
                        trailable.AddToTrail(smearLate, node, graph.GetNodesInPlusShape<ISurface>(node, 1f));
                        smearLate.Transform.SetParent(spill.transform);
                    }
                }

                previousBeneathTrailable = beneathTrailable;
                yield return null;
            }

            // The first smear is destroyed if the object moved; if it never moved it is registered
            // and parented to the trail or, failing that, the flammable.
            if (spill != null || flammable != null)
            {
                if (moved)
                {
                    GameObject.Destroy(smear.Transform.gameObject);
                }
                else
                {
                    trailable.AddToTrail(smear, node, graph.GetNodesInPlusShape<ISurface>(node, 1f));
                    if (spill != null)
                    {
                        smear.Transform.SetParent(spill.transform);
                    }
                    else if (flammable != null)
                    {
                        smear.Transform.SetParent(flammable.SourceElement.transform);
                    }

                }
            }
            else
            {
                // With neither a trail nor a flammable there is nothing to attach the smear to.
                GameObject.Destroy(smear.Transform.gameObject);
            }

        }
        /// <summary>
        /// Returns the first node from NodesVertical whose element is IFlammable, or null when none
        /// is found.
        /// </summary>
        private Node GetFlammable(Node node)
        {
            List<Node> verticalNodes = graph.NodesVertical<IFlammable>(node);

            Node flammable = null;
            for (int i = 0; i < verticalNodes.Count; i++)
            {
                Node neighbour = verticalNodes[i];
                if (neighbour.SourceElement is IFlammable)
                {
                    flammable = neighbour;
                    break;
                }
            }

            return flammable;
        }
        /// <summary>
        /// True when GetFlammable finds a node.
        /// </summary>
        private bool FindFlammables(Node node)
        {
            Node flammable = GetFlammable(node);

            if (flammable != null)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Spawns one trail node parented to the node's element and a smear parented to that trail,
        /// registering both with the spiller.
        /// </summary>
        private void InstantiateTrail(Node node, ILeaveTrailable spiller)
        {
            TrailPrefabsLibrary prefabs = Fenralor.Utils.Services.GlobalServiceLocator.Instance.Get<TrailPrefabsLibrary>();
            GameObject spill = prefabs.InstantiateRandomTrail(spiller, node.SourceElement.PipTransform.position, Quaternion.identity);
            PuzzleElement element = spill.GetComponentInChildren<PuzzleElement>();
            Node newNode = graph.AddNode(element);
            spiller.AddToTrail(newNode);
            spill.transform.SetParent(node.SourceElement.transform);

            ISmear smear = prefabs.InstantiateRandomSmear(spiller, node.SourceElement.PipTransform.position, Quaternion.identity).GetComponent<ISmear>();
            spiller.AddToTrail(smear, node, graph.GetNodesInPlusShape<ISurface>(node, 1f));
            smear.Transform.SetParent(spill.transform);

        }
    }
}
