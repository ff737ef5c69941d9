/*
 * Drives followers that wake when the player stands close in front of them, then walk after the
 * player node by node along a route built from the nodes the player enters. ProcessFollower is the
 * entry point for each follower: it wakes the follower, moves it or puts it to sleep. Each of
 * those starts an animation, and the next state-entered event calls back StateChangeDone or
 * MoveDone. A follower with an animation in flight sits in pendingFollowers, and
 * OnFollowingComplete fires when the last one finishes. A finished action snaps the node to
 * DestinationNode, turns it to TargetFacing and hands reparenting to ParentNodeService.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenralor.Utils.Actors;
using Fenralor.Utils.Flow;
using UnityEngine;

namespace Game {
    public class FollowerService : IScopedService {
        private readonly Player player;
        private readonly ParentNodeService parentService;

        /// <summary>
        /// activeFollowers holds awake followers and is searched by GetActiveEntry.
        /// pendingFollowers holds followers whose animation has not yet reported back, which can
        /// include ones already removed from activeFollowers while their sleep animation finishes.
        /// </summary>
        private readonly List<Follower> activeFollowers = new List<Follower>();
        private readonly List<Follower> pendingFollowers = new List<Follower>();

        /// <summary>
        /// Each dictionary keeps the local callback subscribed for a follower so that exactly that
        /// delegate can be unsubscribed when it fires. Dictionary.Add throws if the follower
        /// already has an entry, so each follower can have only one awake, one sleep and one move
        /// callback outstanding.
        /// </summary>
        private readonly Dictionary<Follower, BiomechanicStateHandler.CharacterStateChangedHandler> awakeFuncs =
            new Dictionary<Follower, BiomechanicStateHandler.CharacterStateChangedHandler>();
        private readonly Dictionary<Follower, BiomechanicStateHandler.CharacterStateChangedHandler> sleepFuncs =
            new Dictionary<Follower, BiomechanicStateHandler.CharacterStateChangedHandler>();

        private readonly Dictionary<Follower, BiomechanicStateHandler.CharacterStateChangedHandler> moveFuncs =
            new Dictionary<Follower, BiomechanicStateHandler.CharacterStateChangedHandler>();

        public bool PendingFollowers => pendingFollowers.Count > 0;

        public event Action OnFollowingComplete = () => { };

        private enum Step {
            Forward,
            Left,
            Right,
            Back
        }

        /// <summary>
        /// A new wrapper is created each time a follower wakes. The lists compare wrappers by
        /// reference.
        /// </summary>
        private class Follower {
            public readonly IFollowPlayer FollowerImplementation;
            public readonly Node FollowerNode;
            private Vector3 targetFacing;
            private Node destinationNode;
            public readonly List<Node> Route;

            /// <summary>
            /// Speed is the animator speed multiplier. SpeedUp raises it by 4 and DropSpeed sets it
            /// back to 1.
            /// </summary>
            public float Speed = 1;

            public Follower(IFollowPlayer follower, Node node, LevelGraph graph) {
                FollowerImplementation = follower;
                FollowerNode = node;
                Route = new List<Node>();

                // SourceNode is the surface under the follower. The destination starts equal to
                // it, so finishing a wake reparents against the surface the follower already
                // stands on.
                SourceNode = graph.NodeBelow<ISurface>(FollowerNode);
                destinationNode = SourceNode;
                targetFacing = follower.Forward;
            }

            public Node SourceNode { get; private set; }

            public Vector3 TargetFacing {
                get => targetFacing;
                set => targetFacing = value;
            }

            public Node DestinationNode {
                get => destinationNode;
                set => destinationNode = value;
            }

            /// <summary>
            /// Called after a step so that the next step and the next reparenting start from the
            /// surface actually under the node.
            /// </summary>
            public void ResetSource(LevelGraph graph) {
                SourceNode = graph.NodeBelow<ISurface>(FollowerNode);
            }
        }

        public FollowerService(Player player, ParentNodeService parentService) {
            this.parentService = parentService;
            this.player = player;

            // Every node the player enters is offered to the routes of the active followers.
            player.OnNodeEntered += OnNodeEntered;
        }

        public void Start() {
            pendingFollowers.Clear();
            activeFollowers.Clear();
        }

        public void Stop() {
            pendingFollowers.Clear();
            activeFollowers.Clear();
        }

        /// <summary>
        /// Only pending followers speed up. Each call adds 4, so a follower at speed 1 runs at 5
        /// after one call and 9 after two, and the animator receives the same value.
        /// </summary>
        public void SpeedUp() {
            const int COPYCAT_SPEEDUP = 4;

            for (var i = 0; i < pendingFollowers.Count; i++) {
                var follower = pendingFollowers[i];
                follower.Speed += COPYCAT_SPEEDUP;
                follower.FollowerImplementation.AnimatorWrapper.TrySetFloat(AnimationConstants.SPEED_MULTIPLIER, follower.Speed);
            }
        }

        /// <summary>
        /// Resets the animator multiplier on every follower node in the graph, including followers
        /// never woken, then resets the stored Speed of every tracked follower.
        /// </summary>
        public void DropSpeed(LevelGraph graph) {
            var nodes = graph.GetNodes<IFollowPlayer>();

            for (var i = 0; i < nodes.Count; i++) {
                var node = nodes[i];
                var follower = node.SourceElement as IFollowPlayer;
                follower.AnimatorWrapper.TrySetFloat(AnimationConstants.SPEED_MULTIPLIER, 1);
            }

            for (var i = 0; i < pendingFollowers.Count; i++) {
                var follower = pendingFollowers[i];
                follower.Speed = 1;
            }

            for (var i = 0; i < activeFollowers.Count; i++) {
                var follower = activeFollowers[i];
                follower.Speed = 1;
            }
        }

        /// <summary>
        /// Does nothing while CanOperate is false. An awake follower sleeps when its route is empty
        /// or when the player stands on its node; otherwise it takes its next step. A dormant
        /// follower wakes only if HasPlayerInSight passes.
        /// </summary>
        public void ProcessFollower(IFollowPlayer follower, LevelGraph graph) {
            if (!follower.CanOperate) {
                return;
            }

            var active = GetActiveEntry(follower);

            if (active != null) {
                var node = active.Route.Count > 0 ? active.Route[0] : null;

                // rotateFirst is true only for the empty-route case. When the player is standing
                // on the follower's node, the plain sleep animation plays instead.
                if ((node == null) || (player.CurrentNode == active.FollowerNode)) {
                    Sleep(active, graph, node == null);
                }
                else {
                    Move(active, graph);
                }
            }
            else if (HasPlayerInSight(follower, graph)) {
                var node = graph.GetNode(follower as PuzzleElement);
                active = new Follower(follower, node, graph);
                Awake(active, graph);
            }
        }

        /// <summary>
        /// Adds Forward to the position of the surface under the follower and takes the first
        /// surface found there. Returns null if there is no surface or if the graph reports the way
        /// from the source as obstructed.
        /// </summary>
        private static Node FindNodeInFront(Follower follower, LevelGraph graph) {
            var from = follower.FollowerNode;
            var to = graph.GetNodesAtPosition<ISurface>(follower.SourceNode.SurfacePosition + follower.FollowerImplementation.Forward)
                .FirstOrDefault();
            return (to != null) && !graph.IsObstructed(follower.SourceNode, to, from) ? to : null;
        }

        /// <summary>
        /// The guard matters because a follower can be added again while it is still pending.
        /// </summary>
        private void AddFollower(Follower follower) {
            if (!pendingFollowers.Contains(follower)) {
                pendingFollowers.Add(follower);
            }
        }

        /// <summary>
        /// Acts only on an active follower. The follower leaves activeFollowers at once but stays
        /// pending until the sleep animation reports back through StateChangeDone with awake set to
        /// false.
        /// </summary>
        private void Sleep(Follower follower, LevelGraph graph, bool rotateFirst) {
            if (activeFollowers.Contains(follower)) {
                follower.Route.Clear();
                AddFollower(follower);
                activeFollowers.Remove(follower);

                if (rotateFirst) {
                    // The facing is flipped so that when the sleep completes, StateChangeDone aims
                    // the node backwards to match the 180 animation.
                    follower.TargetFacing = -follower.FollowerImplementation.Forward;
                    follower.FollowerImplementation.AnimatorWrapper.TrySetTrigger(AnimationConstants.ROBOT_180_HASH);
                }
                else {
                    follower.FollowerImplementation.AnimatorWrapper.TrySetTrigger(AnimationConstants.ROBOT_SLEEP_HASH);
                }

                follower.FollowerImplementation.Sleep();

                void OnSleepDone(string _) {
                    StateChangeDone(follower, graph, false);
                }

                sleepFuncs.Add(follower, OnSleepDone);
                follower.FollowerImplementation.StateHandler.BiomechanicStateEnteredEvent += OnSleepDone;
            }
        }

        private void AwakeCallback(Follower follower, LevelGraph graph) { }

        /// <summary>
        /// Wakes the follower only if a free surface lies directly ahead. The route starts with
        /// that node, followed by the player's node unless the player is already on it;
        /// OnNodeEntered appends the player's later moves.
        /// </summary>
        private void Awake(Follower follower, LevelGraph graph) {
            if (!activeFollowers.Contains(follower)) {
                var to = FindNodeInFront(follower, graph);

                if (to != null) {
                    follower.Route.Add(to);

                    if (player.CurrentNode != to) {
                        follower.Route.Add(player.CurrentNode);
                    }

                    AddFollower(follower);
                    activeFollowers.Add(follower);

                    follower.FollowerImplementation.AnimatorWrapper.TrySetTrigger(AnimationConstants.ROBOT_AWAKE_HASH);
                    follower.FollowerImplementation.WakeUp();

                    void OnAwakeDone(string _) {
                        StateChangeDone(follower, graph, true);
                    }

                    awakeFuncs.Add(follower, OnAwakeDone);
                    // The next state-entered event completes the wake; the state name passed in is
                    // ignored.
                    follower.FollowerImplementation.StateHandler.BiomechanicStateEnteredEvent += OnAwakeDone;
                }
            }
        }

        /// <summary>
        /// Passes when the player is nearly straight ahead (dot above 0.95, about 18 degrees), at
        /// most 0.2 higher, and no more than 2.42 units away, measured between surface positions.
        /// For example, a player 2 units straight ahead on the same level gives dot 1, y 0 and
        /// length 2, so the check passes; at 3 units the range test fails.
        /// </summary>
        private bool HasPlayerInSight(IFollowPlayer follower, LevelGraph graph) {
            var followerNode = graph.GetNode(follower as PuzzleElement);
            var playerNode = player.CurrentNode;
            var surfaceNode = graph.NodeBelow<ISurface>(followerNode);

            var toPlayer = playerNode.SurfacePosition - surfaceNode.SurfacePosition;
            var isFollowerOnPath = Vector3.Dot(toPlayer.normalized, follower.Forward) > 0.95f;
            var isSurfaceInPath = toPlayer.y < 0.2f;
            var isPlayerInSight = toPlayer.magnitude <= 2.42f;

            return isFollowerOnPath && isSurfaceInPath && isPlayerInSight;
        }

        /// <summary>
        /// Appends the entered node to each active route unless it matches the last or
        /// second-to-last entry. So stepping from A to B and back to A leaves the route ending A, B
        /// rather than A, B, A. Null nodes are skipped.
        /// </summary>
        private void OnNodeEntered(Node node) {
            for (var i = 0; i < activeFollowers.Count; i++) {
                var route = activeFollowers[i].Route;
                var last = route.Count > 0 ? route[route.Count - 1] : null;
                var beforeLast = route.Count > 1 ? route[route.Count - 2] : null;

                if ((node != last) && (node != beforeLast) && (node != null)) {
                    route.Add(node);
                }
            }
        }

        /// <summary>
        /// Matches by reference on the implementation. Sleeping followers are no longer in
        /// activeFollowers, so this returns null for them and they can be woken again.
        /// </summary>
        private Follower GetActiveEntry(IFollowPlayer follower) {
            for (var i = 0; i < activeFollowers.Count; i++) {
                if (ReferenceEquals(activeFollowers[i].FollowerImplementation, follower)) {
                    return activeFollowers[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Drops the stored callback and reparents from source to destination. After a wake with
        /// StepImmediately, the first step starts at once. Otherwise the follower leaves pending,
        /// snaps into place if it can still operate, and OnFollowingComplete fires once nothing
        /// else is pending.
        /// </summary>
        private void StateChangeDone(Follower follower, LevelGraph graph, bool awake) {
            if (awake) {
                follower.FollowerImplementation.StateHandler.BiomechanicStateEnteredEvent -= awakeFuncs[follower];
                awakeFuncs.Remove(follower);
            }
            else {
                follower.FollowerImplementation.StateHandler.BiomechanicStateEnteredEvent -= sleepFuncs[follower];
                sleepFuncs.Remove(follower);
            }

            parentService.MoveItemForReparenting(follower.FollowerNode, follower.SourceNode, follower.DestinationNode);

            if (awake && follower.FollowerImplementation.StepImmediately) {
                follower.ResetSource(graph);
                Move(follower, graph);
            }
            else {
                pendingFollowers.Remove(follower);

                if (follower.FollowerImplementation.CanOperate) {
                    follower.FollowerNode.MoveNode(follower.DestinationNode.Position);
                    follower.FollowerNode.AimTowards(follower.TargetFacing);
                }

                if (pendingFollowers.Count == 0) {
                    OnFollowingComplete();
                }
            }
        }

        /// <summary>
        /// Runs when a step animation finishes, or is called directly from Move when no step was
        /// taken. In the direct case no callback is stored, which is why the ContainsKey guard is
        /// needed.
        /// </summary>
        private void MoveDone(Follower follower, LevelGraph graph, bool rotateFirst = true) {
            if (moveFuncs.ContainsKey(follower)) {
                follower.FollowerImplementation.StateHandler.BiomechanicStateEnteredEvent -= moveFuncs[follower];
                moveFuncs.Remove(follower);
            }

            pendingFollowers.Remove(follower);
            graph.MarkSurroundingDirty(follower.FollowerNode);
            parentService.MoveItemForReparenting(follower.FollowerNode, follower.SourceNode, follower.DestinationNode);

            // The follower stops and sleeps when no route is left, or when the next node's surface
            // is more than 0.2 above or below its own height. For example, a route node 1 unit
            // higher ends the chase there.
            if ((follower.Route.Count == 0) || Mathf.Abs(follower.FollowerNode.Position.y - follower.Route[0].SurfacePosition.y) > 0.2f) {
                follower.ResetSource(graph);
                Sleep(follower, graph, rotateFirst);
            }
            else {
                // Otherwise the follower settles on its destination and waits for the next
                // ProcessFollower call to take another step.
                if (follower.FollowerImplementation.CanOperate) {
                    follower.FollowerNode.MoveNode(follower.DestinationNode.Position);
                    follower.FollowerNode.AimTowards(follower.TargetFacing);
                    follower.ResetSource(graph);
                }

                if (pendingFollowers.Count == 0) {
                    OnFollowingComplete();
                }
            }
        }

        /// <summary>
        /// Plays a quarter turn when the step after the one now starting goes sideways. Only level
        /// steps count, and the step must be within about 6 degrees of perpendicular to Forward
        /// (absolute dot below 0.1); straight or reverse steps trigger nothing. With Forward
        /// (0,0,1) and a step of (1,0,0), the cross product's y is 1, so the follower turns right
        /// and TargetFacing becomes Right.
        /// </summary>
        private static void ApplyRotation(Follower follower, Node current, Node next) {
            if ((next == null) || (Mathf.Abs(current.SurfacePosition.y - next.SurfacePosition.y) > 0.2f)) {
                return;
            }

            var nextStep = (next.SurfacePosition - current.SurfacePosition).normalized;

            if (Mathf.Abs(Vector3.Dot(follower.FollowerImplementation.Forward, nextStep)) < 0.1f) {
                var cross = Vector3.Cross(follower.FollowerImplementation.Forward, nextStep).y;

                if (cross > 0) {
                    follower.TargetFacing = follower.FollowerImplementation.Right;
                    follower.FollowerImplementation.AnimatorWrapper.TrySetTrigger(AnimationConstants.ROBOT_RIGHT_HASH);
                }
                else {
                    follower.TargetFacing = -follower.FollowerImplementation.Right;
                    follower.FollowerImplementation.AnimatorWrapper.TrySetTrigger(AnimationConstants.ROBOT_LEFT_HASH);
                }
            }
        }

        /// <summary>
        /// Returns true when any animated node lies within 0.1 units of the point one Forward ahead
        /// of the follower's own node.
        /// </summary>
        private static bool NodeAppearedInFront(Follower follower, LevelGraph graph) {
            var node = follower.FollowerNode;
            var forwardPosition = node.Position + follower.FollowerImplementation.Forward;
            var animatedNodes = graph.GetNodes<IAnimated>();

            for (var i = 0; i < animatedNodes.Count; ++i) {
                if (Vector3.SqrMagnitude(animatedNodes[i].Position - forwardPosition) < 0.01f) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Takes one step toward Route[0], unless that node is where the player currently stands.
        /// </summary>
        private void Move(Follower follower, LevelGraph graph) {
            var nextNode = follower.Route.Count > 0 ? follower.Route[0] : null;

            // going to the player's node
            if ((nextNode != null) && (player.CurrentNode != nextNode)) {
                // Something animated now blocks the way, so the route is dropped and MoveDone puts
                // the follower to sleep without the 180 turn.
                if (NodeAppearedInFront(follower, graph)) {
                    follower.DestinationNode = follower.SourceNode;
                    follower.Route.Clear();
                    MoveDone(follower, graph, false);
                }
                else {
                    // The rotation is planned from the node after this one, so the turn chosen now
                    // applies once this step lands.
                    var nextStep = follower.Route.Count > 1 ? follower.Route[1] : null;
                    follower.DestinationNode = nextNode;

                    ApplyRotation(follower, nextNode, nextStep);
                    // Removed before the animation starts so that MoveDone checks the node that
                    // follows.
                    follower.Route.RemoveAt(0);

                    AddFollower(follower);

                    void OnMoveDone(string _) {
                        MoveDone(follower, graph);
                    }

                    moveFuncs.Add(follower, OnMoveDone);
                    follower.FollowerImplementation.AnimatorWrapper.TrySetTrigger(AnimationConstants.ROBOT_MOVE_HASH);
                    follower.FollowerImplementation.StateHandler.BiomechanicStateEnteredEvent += OnMoveDone;
                }
            }
            else {
                // Either the route is empty, so MoveDone sleeps with a 180 turn, or the next node
                // is the player's, so the follower stays on its source.
                follower.DestinationNode = follower.SourceNode;
                MoveDone(follower, graph);
            }
        }
    }
}
