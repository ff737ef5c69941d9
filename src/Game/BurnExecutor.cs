/*
 * Spreads fire, explosions and melting across the level graph. On the first Execute it burns
 * whatever is already aflame and starts a coroutine pass that lights flammables next to active,
 * undepleted heat sources. Each pass that lights something waits, starts the next pass, then puts
 * out what it lit, so fire moves outward one ring at a time. Burning nodes that fail TryIgnite
 * melt the meltables above and below them and start an explosion coroutine, which chains into
 * neighbouring nodes after a random delay. Completed becomes true only when the fire flag and the
 * explosion flag are both true, and both coroutine kinds recompute it when they finish.
 */
using System;
using Fenralor.Utils;
using Fenralor.Utils.Animations;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using Swizzle;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Game
{
    public class BurnExecutor : IEnvironmentExecutor
    {
        private readonly LevelGraph               graph;
        private readonly Player                   player;
        /// <summary>
        /// Gathered once at construction and passed to the fire service for every extinguish and
        /// ignite check.
        /// </summary>
        private readonly System.Collections.Generic.List<ISwimmable> swimmables;
        private readonly ActiveFireService        fireService;
        private readonly ActiveMeltService        meltService;
        private readonly Fenralor.Utils.CoroutineService   coroutineService;

        /// <summary>
        /// Explosions still in their delay. Each HandleExplosion coroutine recomputes
        /// explosionsCompleted as "this list is empty" when it ends.
        /// </summary>
        private System.Collections.Generic.List<IExplodeable> currentExplosions;

        /// <summary>
        /// Execute runs on every call, so this flag keeps the initial burn and the first trail pass
        /// from starting more than once.
        /// </summary>
        private bool executeFired;
        private bool fireCompleted;
        private bool explosionsCompleted;

        public BurnExecutor (Player player, LevelGraph graph)
        {
            fireService       = Fenralor.Utils.Services.GlobalServiceLocator.Instance.Get <ActiveFireService>();
            meltService       = Fenralor.Utils.Services.GlobalServiceLocator.Instance.Get <ActiveMeltService>();
            coroutineService  = Fenralor.Utils.Services.GlobalServiceLocator.Instance.Get <Fenralor.Utils.CoroutineService>();

            this.player = player;
            this.graph  = graph;
            swimmables  = graph.GetUniqueMultiNode<ISwimmable>();

            currentExplosions  = new System.Collections.Generic.List<IExplodeable>();
            // Starts true because no explosion is running. fireCompleted starts false, so
            // Completed stays false until some fire pass lights nothing.
            explosionsCompleted = true;
        }

        public int Priority     => 300;
        public bool Continuous  => true;
        /// <summary>
        /// Set by the pass and explosion coroutines as well as by Execute's side effects, so its
        /// value can change between calls to Execute.
        /// </summary>
        public bool Completed   { get; private set; }
        public bool Final       => false;
        public bool First       => !Final;


        public void Execute ()
        {
            // The extinguish check and the slip check run on every call. Only the ignition block
            // below is guarded by executeFired.
            fireService.CheckExtinguish (graph, swimmables);

            CheckForSlippingObjects();

            if (!executeFired)
            {
                executeFired = true;
                IgniteFlammable();
                coroutineService.StartCoroutine(IgniteTrailFromHeatSourcePass(), this, string.Empty);
            }
        }

        public void Dispose ()
        {
            coroutineService.StopContext(this);
            fireService.ExtinguishNonEmitted(graph);
        }


        /// <summary>
        /// For each explodeable node whose element is also movable, scans every heat source. When
        /// the element has not exploded, shares a node with the source and the source is active,
        /// the element is set aflame through its IFlammable side and a new burn plus trail pass
        /// starts. The heat-source list is fetched again for each such movable.
        /// </summary>
        private void CheckForSlippingObjects ()
        {
            System.Collections.Generic.List<Node> explodeables = graph.GetNodes<IExplodeable>(null);

            for (int i = 0; i < explodeables.Count; i ++)
            {
                if (explodeables[i].SourceElement as IMovable is { } movable)
                {
                    System.Collections.Generic.List<Node> heatSources = graph.GetNodes<IHeatSource>(null);

                    for (int j = 0; j < heatSources.Count; j ++)
                    {
                        if (!(explodeables[i].SourceElement as IExplodeable).Exploded &&
                            graph.OnSameNode(explodeables[i], heatSources[j], true) &&
                            (heatSources[j].SourceElement as IHeatSource).IsActive)
                        {
                            // Clearing both flags means that when a pass or explosion coroutine
                            // next recomputes Completed, it stays false until this new fire and
                            // its explosions are done.
                            fireCompleted = explosionsCompleted = false;
                            (explodeables[i].SourceElement as IFlammable).IsAflame = true;
                            IgniteFlammable();
                            coroutineService.StartCoroutine(IgniteTrailFromHeatSourcePass(), this, string.Empty);
                        }
                    }
                }
            }

            // Player death is checked after every scan, whether or not anything caught fire.
            fireService.CheckPlayerDeath(player);
        }


        /// <summary>
        /// Goes through every flammable node. Those that are aflame and for which TryIgnite returns
        /// false get the melting and explosion side effects, and consumable ones are then destroyed
        /// and removed from the graph.
        /// </summary>
        private void IgniteFlammable ()
        {
            System.Collections.Generic.List<Node> flammables = graph.GetNodes<IFlammable>(null);

            for (int i = 0; i < flammables.Count; i ++)
            {
                Node      flamNode = flammables[i];
                IFlammable flam     = flamNode.SourceElement as IFlammable;

                if (flam.IsAflame && !fireService.TryIgnite(graph, flamNode, flam, swimmables))
                {
                    HandleSideEffects(flamNode);

                    if (flam.IsConsumable)
                    {
                        UnityEngine.Object.Destroy(flamNode.SourceElement.gameObject);
                        graph.RemoveNode(flamNode);
                    }
                }

            }

            // Checked after the whole sweep, so deaths from several burning nodes are resolved in
            // one call.
            fireService.CheckPlayerDeath(player);
        }

        /// <summary>
        /// Makes one ring of spreading. Each active, undepleted heat source lights the unlit
        /// flammables near it, is consumed once, and is removed if depleted and marked
        /// RemoveWhenDepleted. Removal also applies to sources that were inactive on this pass.
        /// </summary>
        private System.Collections.IEnumerator IgniteTrailFromHeatSourcePass ()
        {
            System.Collections.Generic.List<Node> heatSources = graph.GetNodes<IHeatSource>(null);
            System.Collections.Generic.List<IFlammable> flammables  = new System.Collections.Generic.List<IFlammable>();

            for (int i = 0; i < heatSources.Count; i ++)
            {
                IHeatSource heatSource = heatSources[i].SourceElement as IHeatSource;
                if (heatSource.IsActive && !heatSource.Depleted)
                {
                    System.Collections.Generic.List<Node> nodes;

                    // Lightning only lights flammables at its own position, within 1 unit. Other
                    // heat sources use a plus shape of reach 1 around their node.
                    if (heatSource is Lightning)
                    {
                        nodes = graph.GetNodesAtPosition<IFlammable>(heatSources[i].Position, 1f, false);
                    }
                    else
                    {
                        nodes = graph.GetNodesInPlusShape<IFlammable>(heatSources[i], 1f, false);
                    }

                    for (int j = 0; j < nodes.Count; j ++)
                    {
                        Node        node = nodes[j];
                        IFlammable flammable = node.SourceElement as IFlammable;

                        // Only nodes that were not already burning are recorded, so the list holds
                        // exactly what this pass lit.
                        if (!flammable.IsAflame && node.SourceElement != null)
                        {
                            flammable.SetAflame();
                            flammables.Add(flammable);
                            graph.MarkSurroundingDirty(node);
                        }
                    }

                    // Consume is called once per pass for each active source, even if nothing
                    // around it caught fire.
                    heatSource.Consume();
                }

                if (heatSource.Depleted && heatSource.RemoveWhenDepleted)
                {
                    graph.RemoveNode(heatSources[i]);
                }
            }

            // Burns everything now aflame, including what this pass just lit, so side effects and
            // consumable removal happen before the waits below.
            IgniteFlammable();

            // Example: a pass lights two crates. It waits 0.2 s, starts the next pass (which runs
            // alongside this one), waits 0.7 s more, then extinguishes those two crates. A pass
            // that lights nothing ends the chain.
            if (flammables.Count > 0)
            {
                yield return new WaitForSeconds(0.2f);
                coroutineService.StartCoroutine(IgniteTrailFromHeatSourcePass(), this, string.Empty);

                yield return new WaitForSeconds(0.7f);
                for (int i = 0; i < flammables.Count; i ++)
                {
                    fireService.Extinguish(graph, flammables[i]);
                }
            }

            // The |= makes the flag stay true once any pass lights nothing. Earlier passes that
            // finish their 0.9 s wait later leave it true.
            fireCompleted |= flammables.Count == 0;
            Completed     =  fireCompleted && explosionsCompleted;
        }

        /// <summary>
        /// The explosion coroutine is started with the node as its context, not this executor, and
        /// it shares the currentExplosions list.
        /// </summary>
        private void HandleSideEffects (Node source)
        {
            HandleIceMelting(source);
            coroutineService.StartCoroutine(HandleExplosion(source, currentExplosions), source, string.Empty);
        }

        /// <summary>
        /// Melts each meltable that NodesVertical returns for source, plus source itself when
        /// addSelf is set. Only meltables not yet molten are melted. Each melted one marks its
        /// neighbours dirty and spawns an ice or snow melt prefab chosen by its surface identifier.
        /// Other surfaces melt with no prefab.
        /// </summary>
        private void HandleIceMelting (Node source, bool addSelf = false)
        {
            System.Collections.Generic.List<Node> meltables = graph.NodesVertical<IMeltable>(source, false);

            if (addSelf)
            {
                meltables.Add(source);
            }

            // Melt melt-able blocks beneath or above the new near explosion
            for (int i = 0; i < meltables.Count; i ++)
            {
                // Meltables that are already molten are skipped, so calling this again on the same
                // area spawns no extra prefabs.
                if (meltables[i].SourceElement as IMeltable is { IsMolten: false } meltable)
                {
                    meltable.Melt(source);
                    graph.MarkSurroundingDirty(meltables[i]);

                    if ((meltables[i].SourceElement as Surface).SurfaceIdentifier == SurfaceIdentifiers.Ice)
                    {
                        UnityEngine.Object.Instantiate(meltService.IceMeltPrefab, meltables[i].SurfacePosition, Quaternion.identity);
                    }
                    else if ((meltables[i].SourceElement as Surface).SurfaceIdentifier == SurfaceIdentifiers.Snow)
                    {
                        UnityEngine.Object.Instantiate(meltService.SnowMeltPrefab, meltables[i].SurfacePosition, Quaternion.identity);
                    }
                }
            }
        }

        /// <summary>
        /// Only acts when source is explodeable and TryExplode succeeds. Otherwise it just
        /// recomputes the completion flags. On an explosion it removes and destroys the source and
        /// breaks breakables around it. After a random 0.25–0.5 s wait it processes each
        /// block-shape neighbour still in the graph: the neighbour is melted and, if a flammable
        /// that is not an explodeable, set alight. The player dies if standing on it, and
        /// HandleExplosion runs on it, which is how chains spread.
        /// </summary>
        private System.Collections.IEnumerator HandleExplosion (Node source, System.Collections.Generic.List<IExplodeable> explodeables)
        {
            if (source.SourceElement as IExplodeable is { } explodeable && fireService.TryExplode(graph, explodeable))
            {
                // Registered before the wait, so explosionsCompleted stays false while this
                // explosion is pending, even if other explosion coroutines finish meanwhile.
                currentExplosions.Add(explodeable);
                explosionsCompleted = false;
                Completed           = false;
                // The node is removed before the delay, so neighbours' own explosions see
                // NodeExists false for it and skip it instead of bouncing the chain back.
                graph.RemoveNode(source);
                UnityEngine.Object.Destroy(source.SourceElement.gameObject);
                graph.MarkSurroundingDirty(source);

                HandleBreakables(source);

                yield return new WaitForSeconds(Random.Range(0.25f, 0.5f));

                // Handle surrounding explodable nodes
                System.Collections.Generic.List<Node> surroundingNodes = graph.GetNodesInBlockShape<IPuzzleObjectProperty>(source);

                for (int i = 0; i < surroundingNodes.Count; i ++)
                {
                    // Skips neighbours that left the graph during the wait, for example ones
                    // consumed by fire or exploded by another chain.
                    if (!graph.NodeExists(surroundingNodes[i]))
                    {
                        continue;
                    }
                    HandleIceMelting(surroundingNodes[i], true);

                    IFlammable flam = surroundingNodes[i].SourceElement as IFlammable;

                    // Explodeables are left out here because the recursive HandleExplosion call
                    // below deals with them.
                    if (flam is
                        {
                            IsAflame: false
                        } && !(surroundingNodes[i].SourceElement is IExplodeable))
                    {
                        flam.SetAflame();

                        // Here a successful TryIgnite is what leads to a consumable being
                        // destroyed and removed.
                        if (fireService.TryIgnite(graph, surroundingNodes[i], flam, swimmables) &&
                            flam.IsConsumable)
                        {
                            UnityEngine.Object.Destroy(surroundingNodes[i].SourceElement.gameObject);
                            graph.RemoveNode(surroundingNodes[i]);
                        }
                    }

                    /* Kill the player when it's in affected nodes. */
                    if (graph.OnSameNode(player.CurrentNode, surroundingNodes[i]))
                    {
                        player.Kill();
                    }

                    // Every remaining neighbour gets the recursive call. Ones that are not
                    // explodeable, or whose TryExplode fails, only recompute the flags.
                    coroutineService.StartCoroutine(HandleExplosion(surroundingNodes[i], explodeables), surroundingNodes[i], string.Empty);
                }

                currentExplosions.Remove(explodeable);
            }

            // Runs on every exit path, including when source did not explode. The last explosion
            // to finish sets Completed true if the fire flag is already true.
            explosionsCompleted = currentExplosions.Count == 0;
            Completed           = fireCompleted && explosionsCompleted;
        }

        /// <summary>
        /// Breaks every breakable in the block shape around the explosion source.
        /// </summary>
        private void HandleBreakables (Node source)
        {
            System.Collections.Generic.List<Node> breakables = graph.GetNodesInBlockShape<IBreakable>(source);

            for (int i = 0; i < breakables.Count; i ++)
            {
                ExplodeBreakable(breakables[i], source);
            }
        }

        /// <summary>
        /// Breaks the element and removes its node. If the element is also hittable, it plays a
        /// front or back break animation depending on which side the blast came from.
        /// </summary>
        private void ExplodeBreakable (Node breakableNode, Node source)
        {
            IBreakable breakable = breakableNode.SourceElement as IBreakable;

            breakable.Break(source);
            graph.RemoveNode(breakableNode);

            if (!(breakableNode.SourceElement is IHittable hittable))
            {
                return;
            }

            // Example: the source is at (0,0,0) and the breakable at (1,0,0) faces +x. The dot
            // product is 1 > 0, so BREAK_FRONT_HASH plays. If it faced -x, the dot would be -1 and
            // BREAK_BACK_HASH would play.
            Vector3 relativeDir = (breakableNode.Position - source.Position).xoz().normalized;

            int animationHash = Vector3.Dot(relativeDir, breakableNode.SourceElement.transform.forward) > 0f ? AnimationConstants.BREAK_FRONT_HASH : AnimationConstants.BREAK_BACK_HASH;

            hittable.AnimatorWrapper.TrySetTrigger(animationHash);
        }
    }
}
