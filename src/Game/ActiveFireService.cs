/*
 * Tracks burning flammables, mapping each one to the fire nodes spawned for it, and keeps that
 * map, the scene objects and the LevelGraph in step. Start must run before any other method,
 * because it creates the dictionary that every other member reads; Stop clears it. Ignite, reached
 * through TryIgnite, spawns a fire prefab on each of the flammable's nodes that is not inside a
 * swimmable's box and adds that fire to the graph. Extinguish destroys those objects, removes
 * their nodes and drops the entry. CheckExtinguish and ExtinguishNonEmitted gather targets first
 * and extinguish afterwards, because Extinguish removes dictionary entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenralor.Utils.Events;
using Fenralor.Utils.Flow;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Service that handles igniting and extinguishing fires
    /// </summary>
    public class ActiveFireService : IScopedService
    {
        /// <summary>
        /// Flammable to fires container
        /// </summary>
        private Dictionary<IFlammable, List<Node>> flammableToFlame;

        /// <summary>
        /// Fire prefab
        /// </summary>
        private readonly GameObject firePrefab;

        // Visualization of explosion housed in a prefab
        private readonly GameObject explosionPrefab;

        private Fenralor.Utils.Events.GlobalEvents globalEvents;

        /// <summary>
        /// deferred fire cache for burned flammables
        /// </summary>
        private readonly List<IFlammable> fireCache = new List<IFlammable>();

        public ActiveFireService()
        {
            // Both prefabs are loaded once per service instance, by name, from a Resources folder.
            firePrefab = Resources.Load<GameObject>("fire");
            explosionPrefab = Resources.Load<GameObject>("Explosion");
        }

        /// <summary>
        /// Ignite, TryExplode and Extinguish raise events through globalEvents, so this must be
        /// called before any of them.
        /// </summary>
        public void InjectDependencies(Fenralor.Utils.Events.GlobalEvents globalEvents)
        {
            this.globalEvents = globalEvents;
        }

        public void Start()
        {
            flammableToFlame = new Dictionary<IFlammable, List<Node>>();
        }

        public void Stop()
        {
            flammableToFlame.Clear();
        }

        /// <summary>
        /// switch all non-emitted burns off that were accidentaly lit
        /// (this happens on higher objects lit by nearby sources)
        /// </summary>
        public void ExtinguishNonEmitted(LevelGraph graph)
        {
            // Targets are collected first because Extinguish removes entries from
            // flammableToFlame, which cannot change while the foreach runs.
            List<IFlammable> suspect = new List<IFlammable>();
            foreach (KeyValuePair<IFlammable, List<Node>> pair in flammableToFlame)
            {
                var flammable = pair.Key;
                // IEmitted flammables are left burning; only the others are put out.
                if (flammable is IEmitted) continue;

                if (flammable.IsAflame)
                {
                    suspect.Add(flammable);
                }
            }

            for (int  i = 0; i < suspect.Count; i++)
            {
                Extinguish(graph, suspect[i]);
            }
        }

        public bool TryIgnite(LevelGraph graph, Node node, IFlammable flammable, List<ISwimmable> swimmables)
        {
            // A tracked flammable is already burning, so false is returned and nothing happens. If
            // every node was under water, Ignite adds no entry, so this still returns true and a
            // later call will try again.
            if (!flammableToFlame.ContainsKey(flammable))
            {
                Ignite(graph, flammable, swimmables);
                return true;
            }

            return false;
        }

        public bool TryExplode(LevelGraph graph, IExplodeable explodable)
        {
            var node = graph.GetNode(explodable as PuzzleElement);

            // Explode runs once per object; later calls return false and spawn nothing.
            if (!explodable.Exploded)
            {
                explodable.Explode();

                // The effect is placed at the source element's base position with no rotation, and
                // it is destroyed after 15 seconds.
                var explosion = UnityEngine.Object.Instantiate(explosionPrefab, node.SourceElement.BasePosition,
                    Quaternion.identity);

                UnityEngine.Object.Destroy(explosion, 15f);

                globalEvents.Invoke(new ExplosionEvent(explodable));
                return true;
            }
            return false;
        }

        public void CheckPlayerDeath(Player player)
        {
            foreach (KeyValuePair<IFlammable, List<Node>> pair in flammableToFlame)
            {
                for (int i = 0; i < pair.Value.Count; i++)
                {
                    // The test compares a squared distance, so any fire node within 0.1 units of
                    // the player kills them. A gap of 0.09 gives 0.0081, which kills; a gap of
                    // 0.11 gives 0.0121, which does not.
                    if (Vector3.SqrMagnitude(player.CurrentNode.SurfacePosition - pair.Value[i].SurfacePosition) < 0.01f)
                    {
                        KillAnimator animator = new KillAnimator(player, KillAnimator.KillType.Burn);

                        player.Kill();

                        // The callback is empty, so nothing runs when the animation ends.
                        animator.Animate(() => { });
                    }
                }
            }
        }

        /// <summary>
        /// check if there is water on any of nodes an actual fire is on, and extinguish the flammable if so
        /// </summary>
        public void CheckExtinguish(LevelGraph graph, List<ISwimmable> swimmables)
        {
            fireCache.Clear();

            foreach (KeyValuePair<IFlammable, List<Node>> pair in flammableToFlame)
            {
                // A flammable whose IsAflame was cleared elsewhere stays in the map but is skipped
                // here.
                if (pair.Key.IsAflame)
                {
                    //check if there is water on current flame position
                    for (int i = 0; i < pair.Value.Count; i++)
                    {
                        if (IsUnderWater(pair.Value[i], swimmables))
                        {
                            fireCache.Add(pair.Key);
                            // One wet fire node is enough to put out the whole flammable.
                            break;
                        }
                    }
                }
            }
            for (int i = 0; i < fireCache.Count; i++)
            {
                Extinguish(graph, fireCache[i]);
            }
        }

        public void Extinguish(LevelGraph graph, IFlammable flammable)
        {
            // The stop event is raised before the lookup, so it fires even when the flammable is
            // not tracked.
            globalEvents.Invoke(new FlamesStopEvent(flammable));
            if (flammableToFlame.ContainsKey(flammable))
            {
                flammable.Extinguish();

                // Destroys each fire node's source object and removes that node from the graph,
                // undoing what Ignite added.
                for (int i = 0; i < flammableToFlame[flammable].Count; i++)
                {
                    UnityEngine.Object.Destroy(flammableToFlame[flammable][i].SourceElement.gameObject);
                    graph.RemoveNode(flammableToFlame[flammable][i]);
                }

                flammableToFlame[flammable].Clear();
                flammable.IsAflame = false;
                // Removing the key lets TryIgnite light this flammable again.
                flammableToFlame.Remove(flammable);
            }
            else
            {
                Debug.LogWarning("COULD NOT FIND FLAMMABLE!");
            }
        }

        private static bool CheckBox(Bounds box, Node fire)
        {
            // The point tested is 0.1 above the fire node. With a water top at 2.0, a fire at 1.95
            // is tested at 2.05, which falls outside the box, so the fire counts as dry.
            return box.Contains(fire.Position + Vector3.up * 0.1f);
        }

        private static bool IsUnderWater(Node fire, List<ISwimmable> swimmables)
        {
            for (int i = 0; i < swimmables.Count; i++)
            {
                if (CheckBox(swimmables[i].CurrentBox, fire)) return true;
            }

            return false;
        }
        
        private void Ignite(LevelGraph graph, IFlammable flammable, List<ISwimmable> swimmables)
        {
            // The start event fires before the water check, so it is raised even if no node ends
            // up burning.
            globalEvents.Invoke(new FlamesStartEvent(flammable));

            List<Node> nodesForMultiNode;
            // Multi-node elements burn on every node they cover; any other flammable is cast to
            // PuzzleElement and uses its single node.
            if (flammable as MultiNodePuzzleElement != null)
            {
                nodesForMultiNode = graph.GetNodesForMultiNode(flammable as MultiNodePuzzleElement);
            } else
            {
                nodesForMultiNode = new List<Node>();
                nodesForMultiNode.Add(graph.GetNode(flammable as PuzzleElement));
            }

            for (int i = 0; i < nodesForMultiNode.Count; i++)
            {
                if (!IsUnderWater(nodesForMultiNode[i], swimmables))
                {
                    // The entry is created only on the first dry node, so a flammable that is
                    // fully under water gets no entry and is not marked aflame.
                    if (!flammableToFlame.ContainsKey(flammable))
                    {
                        flammableToFlame.Add(flammable, new List<Node>());
                        flammable.IsAflame = true;
                    }

                    var fireInstance = UnityEngine.Object.Instantiate(firePrefab, nodesForMultiNode[i].SurfacePosition, Quaternion.identity);
                    // The fire's PuzzleElement becomes a graph node, and that node is what
                    // CheckPlayerDeath and CheckExtinguish use as the fire position.
                    var puzzleElement = fireInstance.GetComponentInChildren<PuzzleElement>();
                    Node node = graph.AddNode(puzzleElement);

                    //fire is added to LevelGraph, so no need to parent
                    flammableToFlame[flammable].Add(node);
                }
            }
        }
    }
}
