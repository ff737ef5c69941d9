/*
 * Wears breakable floors under the player and under sliding movables, and animates whatever falls
 * through them. Execute collects the wear targets: the player's floor (or a wearable just below it
 * on the same node) when the player has momentum or is pushing, plus the wearable under each
 * movable with momentum. It finishes at once when there are no targets or all are already broken.
 * Otherwise the wearing waits until the player's state handler reports "MainIdle". Completion
 * comes either when every worn node has been counted as done or when the last started fall
 * animation ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Fenralor.Utils.Actors;
using Fenralor.Utils.Animations;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
    public class FloorCrackExecutor : IEnvironmentExecutor, IDisposable
    {
        private readonly Player player;
        private readonly LevelGraph graph;
        private readonly Fenralor.Utils.CoroutineService coroutineService;
        /// <summary>
        /// Rebuilt on each GetWearable call. When forPlayer is set, index 0 is the player's floor.
        /// </summary>
        private List<Node> wearableNodes;
        /// <summary>
        /// Keyed by transform, so each object gets at most one fall animation from this executor.
        /// </summary>
        private Dictionary<Transform, ManualFallAnimator> fallAnimators;
        private bool forPlayer;
        /// <summary>
        /// Counts nodes that finished without a fall: cracks, and the player's collapse into
        /// nothing. CheckCompletedNodes compares it with wearableNodes.Count.
        /// </summary>
        private int completedNodes;
        /// <summary>
        /// Incremented for each fall coroutine that is started and decremented as each one
        /// finishes. Reaching zero sets Completed.
        /// </summary>
        private int fallingObjects;

        public FloorCrackExecutor(Player player, LevelGraph graph)
        {
            this.player = player;
            this.graph = graph;
            coroutineService = GlobalServiceLocator.Instance.Get<Fenralor.Utils.CoroutineService>();
            fallAnimators = new Dictionary<Transform, ManualFallAnimator>();
            // We start counting from 0 because we're going wait for the first crack animation before
            // playing a whole bunch of falling animations
            fallingObjects = 0;
            // The wear step runs from this event. It is unsubscribed either on early completion in
            // Execute or after wearing in the handler.
            player.StateHandler.BiomechanicStateEnteredEvent += OnBiomechanicStateEntered;
        }

        public bool Completed { get; private set; }
        public int Priority => -1000;
        public bool Final => false;
        public bool Continuous => false;
        public bool First => !Final;

        private List<Node> GetWearable()
        {
            wearableNodes = new List<Node>();
            completedNodes = 0;
            // The player's floor is considered only while the player is moving with momentum or
            // pushing. It is added first so that OnBiomechanicStateEntered can treat index 0 as
            // the player's floor.
            if (player.HasMomentum || player.Command is PushCommand)
            {
                if (player.CurrentNode.SourceElement is IWearFromWalking)
                {
                    forPlayer = true;
                    wearableNodes.Add(player.CurrentNode);
                }
                else
                {
                    Node below = graph.NodeBelow<IWearFromWalking>(player.CurrentNode);
                    // A wearable below the player counts only if OnSameNode places it at the
                    // player's node.
                    if (below != null && graph.OnSameNode(below, player.CurrentNode))
                    {
                        forPlayer = true;
                        wearableNodes.Add(below);
                    }
                }
            }

            List<Node> movables = graph.GetNodes<IMovable>();
            for (int i = 0; i < movables.Count; ++i)
            {
                Node movable = movables[i];
                IMovable movableObject = movables[i].SourceElement as IMovable;
                if (movableObject.HasMomentum)
                {
                    // Any movable with momentum adds the wearable below it, without the same-node
                    // check used for the player.
                    Node cracker = graph.NodeBelow<IWearFromWalking>(movable);
                    if (cracker != null)
                    {
                        wearableNodes.Add(cracker);
                    }
                }
            }
            return wearableNodes;
        }


        public void Execute()
        {
            // produce a list of all the nodes that will be worn this frame and cache it
            wearableNodes = GetWearable();

            // With nothing to wear, or every target already broken, the executor stops listening
            // and completes without animating.
            if (wearableNodes.Count == 0 || (wearableNodes.Count > 0 && AreNodesBroken()))
            {
                player.StateHandler.BiomechanicStateEnteredEvent -= OnBiomechanicStateEntered;
                Completed = true;
            }
        }


        /// <summary>
        /// Returns true only when every collected node reports IsBroken. It stops at the first
        /// intact one.
        /// </summary>
        private bool AreNodesBroken()
        {
            bool collapseConfirmed = true;
            for (int i = 0; i < wearableNodes.Count; ++i)
            {
                if(!(wearableNodes[i].SourceElement as IWearFromWalking).IsBroken)
                {
                    collapseConfirmed = false;
                    break;
                }
            }

            return collapseConfirmed;
        }


        /// <summary>
        /// Matches the state name exactly, so other idle or transitional states are ignored.
        /// </summary>
        private void OnBiomechanicStateEntered(string state)
        {
            // we want wait till we are in main idle -- this happens after the momentum finishes
            if (state == "MainIdle")
            {
                // do graph recompute each time to give us the most up to date state on the crack nodes
                graph.RecomputeLinks();
                for (int i = 0; i < wearableNodes.Count; ++i)
                {
                    Node wearableNode = wearableNodes[i];

                    // Relies on GetWearable having placed the player's floor first whenever
                    // forPlayer is true.
                    if (i == 0 && forPlayer)
                    {
                        HandleCracking(true, wearableNode);
                    }
                    else
                    {
                        HandleCracking(false, wearableNode);
                    }
                }

                // Unsubscribing here makes the wear happen once per executor, even if MainIdle is
                // entered again.
                player.StateHandler.BiomechanicStateEnteredEvent -= OnBiomechanicStateEntered;
                // The completion poll is started under this executor's context, which Dispose
                // stops.
                coroutineService.StartCoroutine(CheckCompletedNodes(), this);
            }

        }

        private void HandleCracking(bool isPlayerFloor, Node wearableNode)
        {
            if (isPlayerFloor)
            {
                HandlePlayerCracking(wearableNode);
            }
            else
            {
                HandleObjectCracking(wearableNode);
            }
        }

        private void HandlePlayerCracking(Node wearableNode)
        {
            IWearFromWalking wearable = wearableNode.SourceElement as IWearFromWalking;
            if (wearable != null)
            {
                // A true result from Wear is handled as the floor giving way; false is handled as
                // a crack only.
                if (wearable.Wear(wearableNode))
                {
                    graph.MarkSurroundingDirty(wearableNode);

                    Node nodeBelow = graph.NodeBelow<ISurfaceIdentifiable>(wearableNode);

                    if (nodeBelow != null)
                    {
                        List<Node> stack = graph.NodesAbove<IMovable>(wearableNode);

                        if (stack.Count > 0)
                        {
                            // we want to move the player and the moveable down, with the moveable first
                            float fallingHeight = MoveMovablesDown(nodeBelow, stack, wearableNode);
                            if (AddAnimator(player.Model.transform, fallingHeight))
                            {
                                coroutineService.StartCoroutine(PlayerFallAnimation(player, stack[0], wearableNode), player);
                                fallingObjects++;
                            }
                        }
                        else
                        {
                            // Example: player surface y 2.0 and surface below y 0.0 give a fall
                            // height of 2.
                            float fallingHeight = Mathf.Abs(player.CurrentNode.SurfacePosition.y - nodeBelow.SurfacePosition.y);
                            if (AddAnimator(player.Model.transform, fallingHeight))
                            {
                                coroutineService.StartCoroutine(PlayerFallAnimation(player, nodeBelow, wearableNode), player);
                                fallingObjects++;
                            }
                        }
                    }
                    else
                    {
                        // nothing falling into the water, just destroy moveables above the breakReadyNode
                        DestroyMoveablesAbove(wearableNode);
                        // have the floor play death animation
                        AnimateSurface(wearableNode.SourceElement as BreakableSurface, true);
                        // have the player play the ripple breaking animation
                        player.AnimatorWrapper.SetTrigger(AnimationConstants.FLOOR_COLLAPSE_HASH);
                        // With nothing below, there is no fall animation, so this node is counted
                        // as completed directly after the kill.
                        player.Kill();
                        completedNodes++;
                    }
                    // Links are rebuilt after a break so that later queries see the removed floor.
                    graph.RecomputeLinks();
                }
                else
                {
                    // if this is the first time we crack, have the floor play crack animation
                    AnimateSurface(wearableNode.SourceElement as BreakableSurface, false);
                    player.AnimatorWrapper.SetTrigger(AnimationConstants.FLOOR_CRACK_HASH);
                    // A crack finishes the node immediately. Only breaks wait on fall animations.
                    completedNodes++;
                }
            }
        }
        /// <summary>
        /// Same as the player path, except the cast is not null-checked, the node below is any
        /// ISurface, and a break adds to completedNodes only through the fall counter.
        /// </summary>
        private void HandleObjectCracking(Node wearableNode)
        {
            IWearFromWalking wearable = wearableNode.SourceElement as IWearFromWalking;
            if (wearable.Wear(wearableNode))
            {
                Node nodeBelow = graph.NodeBelow<ISurface>(wearableNode);

                if (nodeBelow != null)
                {
                    List<Node> stack = graph.NodesAbove<IMovable>(wearableNode);

                    // first move the objects down to the floor
                    MoveMovablesDown(nodeBelow, stack, wearableNode);
                }
                else
                {
                    // nothing falling into the water, just destroy the stack
                    DestroyMoveablesAbove(wearableNode);
                }
                graph.RecomputeLinks();
            }
            else
            {
                // have the floor play crack animation
                AnimateSurface(wearableNode.SourceElement as BreakableSurface, false);
                completedNodes++;
            }
        }

        private float MoveMovablesDown(Node nodeBelow, List<Node> stack, Node wearableNode)
        {
            // this is the height that all the moveables and the player need to fall
            float fallHeight = Mathf.Abs(stack[stack.Count - 1].Position.y - nodeBelow.SurfacePosition.y);

            if (AddAnimator(stack[stack.Count - 1].SourceElement.transform, fallHeight))
            {
                coroutineService.StartCoroutine(ObjectFallAnimation(stack[stack.Count - 1], stack[stack.Count - 1].Position + Vector3.down * fallHeight, wearableNode), stack[stack.Count - 1]);
                fallingObjects++;
            }

            // iterate downwards in order to fix in collisions of falling object
            for (int i = stack.Count - 2; i >= 0; --i)
            {
                // move the stack down, we'll move it all the way down the that floor node
                if (AddAnimator(stack[i].SourceElement.transform, fallHeight))
                {
                    coroutineService.StartCoroutine(ObjectFallAnimation(stack[i], stack[i].Position + Vector3.down * fallHeight, wearableNode), stack[i]);
                    fallingObjects++;
                }
                // mark the surrounding nodes as dirty on the graph so we don't finish prematurely
                graph.MarkSurroundingDirty(stack[i]);
            }
            // Returned so the player's fall matches the stack's drop.
            return fallHeight;
        }

        /// <summary>
        /// Returns false for a transform that already has an animator, so callers start no second
        /// coroutine and do not count it again.
        /// </summary>
        private bool AddAnimator(Transform fallingObject, float fallHeight)
        {
            if (!fallAnimators.ContainsKey(fallingObject))
            {
                fallAnimators.Add(fallingObject, new ManualFallAnimator(fallingObject, fallHeight));
                return true;
            }

            return false;
        }

        private void DestroyMoveablesAbove(Node wearableNode)
        {
            List<Node> stack = graph.NodesAbove<IMovable>(wearableNode);
            for (int i = stack.Count - 1; i >= 0; --i)
            {
                // Objects with nothing to land on drop a fixed 5 units and are destroyed at the
                // end.
                float fallHeight = 5f;
                if (AddAnimator(stack[i].SourceElement.transform, fallHeight))
                {
                    coroutineService.StartCoroutine(ObjectFallAnimation(stack[i], stack[i].Position + Vector3.down * fallHeight, wearableNode, true), stack[i]);
                    // The node leaves the graph immediately, while its GameObject is destroyed
                    // when the animation finishes.
                    graph.RemoveNode(stack[i]);
                    fallingObjects++;
                }
            }
        }

        private void AnimateSurface(BreakableSurface breakableSurface, bool collapse)
        {
            var surfaceAnimator = breakableSurface.AnimatorWrapper;
            if (surfaceAnimator != null)
            {
                // collapse selects the collapse trigger, otherwise the crack trigger. Surfaces
                // without an animator are skipped.
                int trigger = !collapse ? AnimationConstants.FLOOR_CRACK_HASH : AnimationConstants.FLOOR_COLLAPSE_HASH;
                surfaceAnimator.SetTrigger(trigger);
            }
        }

        private IEnumerator ObjectFallAnimation(Node source, Vector3 destPos, Node wearableNode, bool destroy = false)
        {
            bool animating = true;
            AnimateSurface(wearableNode.SourceElement as BreakableSurface, true);

            // Animate is called every frame until its callback fires. The callback either destroys
            // the object or moves the node to destPos and marks its neighbours dirty.
            while(animating)
            {
                fallAnimators[source.SourceElement.transform].Animate(() =>
                {
                    if(destroy)
                    {
                        GameObject.Destroy(source.SourceElement.gameObject);
                    }
                    else
                    {
                        source.MoveNode(destPos);
                        graph.MarkSurroundingDirty(source);
                    }

                    animating = false;
                });

                source.UpdatePosition();
                yield return null;
            }

            // Each finished fall decrements the counter. Example: three falls started means the
            // third to finish sets Completed.
            FallingDoneCheck();
        }
        private IEnumerator PlayerFallAnimation(Player player, Node dest, Node wearableNode)
        {
            bool animating = true;
            AnimateSurface(wearableNode.SourceElement as BreakableSurface, true);
            player.AnimatorWrapper.SetTrigger(AnimationConstants.FLOOR_CRACK_HASH);

            // Falling into water also takes the hammer, if held, out of the inventory and the
            // graph and destroys it.
            if (dest.SourceElement is Water)
            {
                player.AnimatorWrapper.SetTrigger(AnimationConstants.FALL_STRAIGHT_WATER_HASH);
                if (player.Inventory.Has<Hammer>())
                {
                    Node hammer = player.Inventory.Get<Hammer>();
                    player.Inventory.Lose(hammer);
                    graph.RemoveNode(hammer);
                    GameObject.Destroy(hammer.SourceElement.gameObject);
                }
            }

            while (animating)
            {
                fallAnimators[player.Model.transform].Animate(() =>
                {
                    // The player is moved to the destination node only when the fall animation
                    // reports completion.
                    player.SetCurrentNode(dest, true, true);
                    animating = false;
                });
                yield return null;
            }
            FallingDoneCheck();
        }

        private IEnumerator CheckCompletedNodes()
        {
            // Polls once per frame until every collected node has been counted.
            while(completedNodes < wearableNodes.Count)
            {
                yield return null;
            }
            Completed = true;
        }

        private void FallingDoneCheck()
        {
            fallingObjects--;
            if(fallingObjects == 0)
            {
                Completed = true;
            }
        }

        public void Dispose()
        {
            // Stops coroutines registered under this executor as context, such as
            // CheckCompletedNodes.
            coroutineService.StopContext(this);
        }
    }
}
