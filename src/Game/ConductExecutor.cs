/*
 * Attaches lightning to conductors. Each Execute runs a conduction step for every conductible
 * node. For shopping-cart conductors not yet tracked, it also starts a coroutine that repeats that
 * step every frame while the cart has momentum. A step hands any lightning within a plus shape of
 * reach 10 whose anchor is gone to this conductor. It then moves every anchored lightning onto its
 * anchor's surface and deletes lightning whose anchor has left the graph. Completed is true only
 * when no cart coroutine is running.
 */
using System.Collections;
using System.Collections.Generic;
using Fenralor.Utils;
using Fenralor.Utils.Services;
using Fenralor.Utils.Events;
using UnityEngine;

namespace Game
{
    public class ConductExecutor : IEnvironmentExecutor
    {
        private readonly LevelGraph                 graph;
        private readonly ICoroutineService          coroutineService;
        /// <summary>
        /// Carts whose ContinuousConduction coroutine is running. Execute checks this list so the
        /// same cart does not get a second coroutine.
        /// </summary>
        private readonly List<Node> trackedConductors;

        public ConductExecutor (Player player, LevelGraph graph)
        {
            this.graph = graph;
            coroutineService = GlobalServiceLocator.Instance.Get<ICoroutineService>();
            trackedConductors = new List<Node> ();
        }

        public bool Completed { get; private set; }
        public bool Continuous => false;
        public int Priority => 100;
        public bool Final => false;
        public bool First => !Final;


        public void Dispose ()
        {
            coroutineService.StopContext(this);
        }

        public void Execute ()
        {
            List<Node> conductibles = graph.GetNodes <IConductible> ();

            for (int i = 0; i < conductibles.Count; i ++)
            {
                if (conductibles[i].SourceElement is ShoppingCart && !trackedConductors.Contains (conductibles[i]))
                {
                    coroutineService.StartCoroutine (ContinuousConduction (conductibles[i]), this, string.Empty);
                }

                HandleConduction (conductibles[i]);
            }

            // Example: one moving cart is tracked, so Completed is false. The cart's coroutine
            // sets it true when it removes the last entry.
            Completed = trackedConductors.Count == 0;
        }

        private void HandleConduction (Node conductor)
        {
            List<Node> affectedNodes = graph.GetNodesInPlusShape <Lightning> (conductor, 10);

            for (int i = 0; i < affectedNodes.Count; i ++)
            {
                Lightning lightning = affectedNodes[i].SourceElement as Lightning;

                // Only lightning whose anchor is no longer in the graph is claimed. Lightning
                // already anchored to an existing node stays with it.
                if (!graph.NodeExists (lightning.Anchor))
                {
                    lightning.Anchor = conductor;
                    lightning.Anchored ();
                }
            }

            List<Node> lightnings = graph.GetNodes<Lightning> ();

            for (int i = 0; i < lightnings.Count; i ++)
            {
                Lightning lightning = lightnings[i].SourceElement as Lightning;

                Vector3 pos;

                // Lightning with a null anchor matches neither branch and is left where it is.
                if (lightning.Anchor != null && graph.NodeExists (lightning.Anchor))
                {
                    // Parenting makes the lightning follow the anchor. Its position takes the
                    // anchor's base x and z, with y set to the anchor's surface height, and then
                    // the graph node is updated.
                    lightning.transform.SetParent (lightning.Anchor.SourceElement.transform);
                    pos = lightning.Anchor.SourceElement.BaseTransform.position;
                    pos.y = lightning.Anchor.SourceElement.SurfaceHeight;

                    lightnings[i].SourceElement.transform.position = pos;

                    lightnings[i].UpdatePosition ();
                }
                else if (lightning.Anchor != null && !graph.NodeExists (lightning.Anchor))
                {
                    graph.RemoveNode (lightning);

                    Object.Destroy (lightning.gameObject);
                }
            }
        }

        private IEnumerator ContinuousConduction (Node conductor)
        {
            IMovable movable = conductor.SourceElement as IMovable;
            trackedConductors.Add (conductor);

            bool conducted = false;
            // Repeats the conduction step once per frame until the cart loses momentum.
            while (movable.HasMomentum && !conducted)
            {
                HandleConduction (conductor);

                yield return null;
            }

            trackedConductors.Remove (conductor);
            Completed = trackedConductors.Count == 0;
        }
    }
}
