/*
 * Slides movables and the player across slippery surfaces one graph link at a time during an
 * environment step. Execute starts one coroutine per sliding object: animated objects go through
 * MoveAnimated with a HelperSet of enter, bump and exit ice animations, others through Move, which
 * lerps the node over a fixed time. Both coroutines recurse onto the next link while the surface
 * stays slippery or the object keeps motion, and they share numberActiveNodes, a count of running
 * slide steps; Completed becomes true once it falls back to zero. Dispose stops the coroutines and
 * disposes the helper sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Swizzle;

namespace Game
{
    /// <summary>
    /// Moves movable objects along a slippery path.
    /// If there aren't any, does nothing.
    /// </summary>
    public class SlipperinessExecutor : IEnvironmentExecutor, IDisposable
    {
        public bool Completed { get; private set; }
        public int Priority { get { return 1205; } }
        public bool Continuous { get { return false; } }
        public bool Final { get { return false; } }
        /// <summary>
        /// Derived from Final, so with Final false this is always true.
        /// </summary>
        public bool First { get { return !Final; } }

        private readonly Player player;
        private readonly LevelGraph graph;
        private readonly List<Node> movableNodes = new List<Node>();
        /// <summary>
        /// Every helper set created by Execute, kept so Dispose can release their animation
        /// helpers.
        /// </summary>
        private readonly List<HelperSet> helpers = new List<HelperSet>();
        private Fenralor.Utils.ICoroutineService coroutineService;
        private Fenralor.Utils.Events.GlobalEvents globalEvents;
        /// <summary>
        /// Number of slide steps still running: raised before each coroutine starts and lowered
        /// once at each one's end; the step is complete when it returns to zero.
        /// </summary>
        private int numberActiveNodes;
        /// <summary>
        /// One field shared by every slide; each fall replaces it with a new helper.
        /// </summary>
        private AnimationHelper fallAnimationHelper;
        public SlipperinessExecutor(Player player, LevelGraph graph)
        {
            this.player = player;
            this.graph = graph;

            movableNodes = graph.GetNodes<IMovable>();
            coroutineService = Fenralor.Utils.Services.GlobalServiceLocator.Instance.Get<Fenralor.Utils.ICoroutineService>();
            globalEvents = Fenralor.Utils.Services.GlobalServiceLocator.Instance.Get<Fenralor.Utils.Events.GlobalEvents>();
        }

        public void Execute()
        {
            for (int i = 0; i < movableNodes.Count; i++)
            {
                Node movable = movableNodes[i];
                IMovable mover = movable.SourceElement as IMovable;

                if (mover.HasMomentum)
                {
                    Node sourceFloor = graph.NodeBelow<ISurface>(movable);



                    // A mover slides either because the surface beneath is slippery or because its
                    // element is IKeepMotionable, which the continuation checks below also honour
                    // on any surface.
                    if ((sourceFloor != null && sourceFloor.SourceElement.IsSlippery()) || movable.SourceElement is IKeepMotionable)
                    {
                        // Counted before the coroutine starts so the single decrement at its end
                        // brings the total back to zero.
                        numberActiveNodes++;
                        if (mover is IAnimated)
                        {
                            // The movable node becomes the helper's Target, which MoveAnimated
                            // later moves with MoveNode; the player's set has no Target.
                            HelperSet helper = new HelperSet(movable, mover as IAnimated);
                            helpers.Add(helper);
                            coroutineService.StartCoroutine(MoveAnimated(sourceFloor, movable, helper, mover.MomentumDirection), this);
                        }
                        else
                        {
                            coroutineService.StartCoroutine(Move(sourceFloor, movable, mover.MomentumDirection), this);
                        }
                    }
                }
            }

            // The player is handled apart from movableNodes: it slides only when its node's
            // element is an ISlippery that is currently slippery and the player has momentum.
            if (player.CurrentNode.SourceElement is ISlippery && (player.CurrentNode.SourceElement as ISlippery).IsSlippery && player.HasMomentum)
            {
                numberActiveNodes++;
                HelperSet helper = new HelperSet(null, player);
                helpers.Add(helper);
                // Turns the model to face the slide before the first animation plays.
                player.Model.transform.forward = player.MomentumDirection.xoz();
                // Passing null as the movable node means no IKeepMotionable check and no momentum
                // reset for the player when the chain ends.
                coroutineService.StartCoroutine(MoveAnimated(player.CurrentNode, null, helper, player.MomentumDirection), this);
            }


            // With nothing started the count stays zero and the step completes at once; otherwise
            // the slide coroutines set Completed when the last one finishes.
            Completed |= numberActiveNodes == 0;
        }
        public void Dispose()
        {
            // The coroutines were started with this executor as their context, the same object
            // given here.
            coroutineService.StopContext(this);

            for (int i = 0; i < helpers.Count; i++)
            {
                helpers[i].Dispose();
            }
        }
        /// <summary>
        /// Slides one step from sourceFloor along dir: picks an animation from the drop height and
        /// the next surface, moves the object once that animation reports done, and recurses while
        /// the slide continues; with no usable link it plays the bump animation instead.
        /// </summary>
        private IEnumerator MoveAnimated(Node sourceFloor, Node movableNode, HelperSet helper, Vector3 dir)
        {
            List<Link> links = graph.GetLinksFrom(sourceFloor);

            int validLinkCount = 0;

            for (int i = 0; i < links.Count; i++)
            {
                Node targetFloor = links[i].Other(sourceFloor);

                // For a unit dir this keeps neighbours within 60 degrees: a normalized offset at
                // 45 degrees gives about 0.707 and passes, one at 90 degrees gives 0 and fails.
                if (Vector3.Dot(dir, (targetFloor.SurfacePosition - sourceFloor.SurfacePosition).xoz().normalized) > 0.5f)
                {
                    // Only rises below 0.2 pass while any drop passes: from y 1.0 a neighbour at
                    // 1.1 (difference 0.1) or 0.4 (difference -0.6) is accepted, one at 1.3 (0.3)
                    // is not.
                    if (targetFloor.SurfacePosition.y - sourceFloor.SurfacePosition.y < 0.2f)
                    {
                        ISlippery element = targetFloor.SourceElement as ISlippery;
                        bool waitForAnim = false;

                        validLinkCount++;

                        // Rises of 0.2 or more are already rejected, so this exceeds 0.2 only on a
                        // drop, e.g. 1.0 to 0.4 gives 0.6 and plays the fall.
                        float fallHeight = Mathf.Abs(sourceFloor.SurfacePosition.y - targetFloor.SurfacePosition.y);

                        if (fallHeight > 0.2f)
                        {
                            IAnimated animated = helper.Animated;
                            animated.AnimatorWrapper.SetFloat(AnimationConstants.JUMP_HEIGHT_HASH, fallHeight);
                            // Asks the fall to end in a stop when the landing surface is absent or
                            // not slippery; the completion callback sets it back to false for the
                            // next fall.
                            animated.AnimatorWrapper.TrySetBool(AnimationConstants.STOP_FALLING_HASH, element == null || !element.IsSlippery);
                            fallAnimationHelper = new AnimationHelper(animated, AnimationConstants.FALLING_HASH);
                            SendSlidingStopEvent(helper);   // Best to send it BEFORE the fall starts, this works just fine for obstacles
                            fallAnimationHelper.Animate(() => { waitForAnim = true; animated.AnimatorWrapper.TrySetBool(AnimationConstants.STOP_FALLING_HASH, false); });
                        }
                        else if ((element != null && element.IsSlippery) || (movableNode != null && movableNode.SourceElement is IKeepMotionable))
                        {
                            // Landing on slippery ground, or carrying a keep-motion mover, keeps
                            // the object sliding with the enter-ice animation.
                            SendSlidingStartEvent(helper, targetFloor);
                            helper.SlideHelper.Animate(() => waitForAnim = true);
                        }
                        else
                        {
                            // The slide ends on a non-slippery surface: the exit animation plays,
                            // and when it finishes the stop event fires and a barrel applies its
                            // angle.
                            helper.ExitHelper.Animate(() =>
                            {
                                waitForAnim = true;
                                SendSlidingStopEvent(helper);  // Should stop fairly accurately though there are edge cases
                                IRotatable rotatable = helper.Animated as IRotatable;
                                if (rotatable != null && rotatable is IBarrel) { rotatable.ApplyAngle(); }
                            });
                        }

                        // Polls once per frame until the animation callback sets the flag, so the
                        // node move below never runs ahead of the animation.
                        while (!waitForAnim)
                        {
                            yield return null;
                        }

                        // Movables are moved through their node; for the player, whose set has no
                        // Target, the animated object takes the new current node instead.
                        if (helper.Target != null)
                        {
                            helper.Target.MoveNode(targetFloor.SurfacePosition);
                        }
                        else
                        {
                            helper.Animated.SetCurrentNode(targetFloor);
                        }

                        // Same continuation rule as the slide animation above, so a fall onto
                        // slippery ground also carries on from here.
                        if (element != null && element.IsSlippery || (movableNode != null && movableNode.SourceElement is IKeepMotionable))
                        {
                            numberActiveNodes++;
                            yield return coroutineService.StartCoroutine(MoveAnimated(targetFloor, movableNode, helper, dir), this);
                        }
                    }
                }
            }

            // validLinkCount stays zero when no link lies along dir or every such link rises 0.2
            // or more, such as a wall ahead; the object then bumps in place.
            if (validLinkCount == 0)    // If there's no NOT elevation change links in the right direction
            {
                bool waitForAnim = false;

                // Bump completion also sends the stop event, and any rotatable, not only a barrel,
                // applies its angle.
                helper.BumpHelper.Animate(() => { waitForAnim = true; SendSlidingStopEvent(helper); IRotatable rotatable = helper.Animated as IRotatable; if (rotatable != null) { rotatable.ApplyAngle(); } });

                while (!waitForAnim)
                {
                    yield return null;
                }
            }

            // Recursive calls also lower the count, so each recursive start raises it first to
            // keep every step matched.
            numberActiveNodes--;

            // Every slide centres its models and clears momentum when its chain ends; only the
            // last slide to finish sets Completed.
            helper.Animated.Center();
            if (helper.Target != null)
            {
                helper.Target.Center();
            }
            if (movableNode != null)
            {
                IMovable movable = movableNode.SourceElement as IMovable;
                if (movable != null)
                {
                    movable.Momentum = Vector3.zero;
                }
            }
            if (numberActiveNodes == 0)
            {
                Completed = true;
            }
        }

        /// <summary>
        /// Emit the sliding event when we kick off this mover's move
        /// </summary>
        private void SendSlidingStartEvent(HelperSet helper, Node targetFloor)  // You can move this around to anywhere that seems appropriate but it must register as a slide start
        {
            // Start and stop share one wrapper type and differ only in stringParameter, sent
            // through the globally located GlobalEvents.
            AnimationEventWrapper asyncEvent = new AnimationEventWrapper();
            asyncEvent.stringParameter = "SlideStart";
            globalEvents.Invoke(asyncEvent);
        }

        /// <summary>
        /// Emit the sliding event when we stop slippery force motion
        /// </summary>
        private void SendSlidingStopEvent(HelperSet helper)
        {
            AnimationEventWrapper asyncEvent = new AnimationEventWrapper();
            asyncEvent.stringParameter = "SlideStop";
            globalEvents.Invoke(asyncEvent);
        }
        /// <summary>
        /// Returns the IMovable behind a helper set: the Target node's element for a movable,
        /// otherwise the animated object itself, as in the player's set.
        /// </summary>
        private static IMovable FindMovable(HelperSet helper)
        {
            return (helper.Target == null) ? helper.Animated as IMovable : helper.Target.SourceElement as IMovable;
        }
        /// <summary>
        /// Non-animated slide: for each link along dir that rises less than 0.2 and is not the
        /// player's node, lerps the mover there with AnimateTo and recurses while the new surface
        /// is slippery or the mover keeps motion.
        /// </summary>
        private IEnumerator Move(Node floor, Node mover, Vector3 dir)
        {
            List<Link> links = graph.GetLinksFrom(floor);

            for (int i = 0; i < links.Count; i++)
            {
                Node other = links[i].Other(floor);

                // Unlike MoveAnimated this uses the full offset including y, so slopes lower the
                // dot: with dir (1,0,0), an offset (1,0.5,0) normalizes to about (0.894,0.447,0)
                // and gives 0.894.
                if (Vector3.Dot(dir, (other.SurfacePosition - floor.SurfacePosition).normalized) > 0.5f)
                {
                    Vector3 targetFloorPosition = other.SurfacePosition;

                    // A mover with no source element goes no further, and the OnSameNode test
                    // keeps a sliding object out of the player's node.
                    if (targetFloorPosition.y - floor.SurfacePosition.y < 0.2f && mover.SourceElement != null && !graph.OnSameNode(other, player.CurrentNode))
                    {
                        yield return AnimateTo(other, mover);

                        ISlippery element = other.SourceElement as ISlippery;

                        if ((element != null && element.IsSlippery) || mover.SourceElement is IKeepMotionable)
                        {
                            numberActiveNodes++;
                            yield return coroutineService.StartCoroutine(Move(other, mover, dir), this);
                        }
                    }
                }
            }

            // One extra frame passes before the count is lowered, even when no link was taken.
            yield return null;

            numberActiveNodes--;
            // Unlike MoveAnimated, this path neither centres the object nor clears its momentum.
            Completed |= numberActiveNodes == 0;
        }
        /// <summary>
        /// Interpolates the mover from its current position to the target surface while the 0.2
        /// second timer tests true, e.g. at progress 0.5 it sits halfway, then settles exactly with
        /// MoveNode; if the mover's element is gone mid-way the coroutine ends without that final
        /// move.
        /// </summary>
        private static IEnumerator AnimateTo(Node other, Node mover)
        {
            Vector3 source = mover.Position;
            Vector3 destination = other.SurfacePosition;
            Fenralor.Utils.Timer timer = new Fenralor.Utils.Timer(0.2f);

            while (timer)
            {
                yield return null;
                if (mover.SourceElement != null)
                {
                    mover.TeleportNode(Vector3.Lerp(source, destination, timer.progress));
                }
                else
                {
                    yield break;
                }
            }
            mover.MoveNode(other.SurfacePosition);
        }

        /// <summary>
        /// Per-slide bundle: the node to move (null for the player), the animated object, and one
        /// AnimationHelper each for the enter, bump and exit ice states; Dispose releases all
        /// three.
        /// </summary>
        private struct HelperSet : IDisposable
        {
            public readonly Node Target;
            public readonly IAnimated Animated;
            public readonly AnimationHelper SlideHelper;
            public readonly AnimationHelper BumpHelper;
            public readonly AnimationHelper ExitHelper;

            public HelperSet(Node target, IAnimated animated)
            {
                Target = target;
                Animated = animated;
                SlideHelper = new AnimationHelper(animated, AnimationConstants.ENTER_ICE_HASH);
                BumpHelper = new AnimationHelper(animated, AnimationConstants.BUMP_ICE_HASH);
                ExitHelper = new AnimationHelper(animated, AnimationConstants.EXIT_ICE_HASH);
            }

            public void Dispose()
            {
                SlideHelper.Dispose();
                BumpHelper.Dispose();
                ExitHelper.Dispose();
            }
        }
    }
}
