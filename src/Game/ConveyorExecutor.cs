/*
 * Moves movable elements one step along running conveyors. Conveyor and movable lists are captured
 * once at construction. For each running conveyor, every movable sitting on the conveyor's surface
 * point moves by the conveyor's current direction with an eased animation, but only if some
 * surface lies near the destination. Completed stays false until every animation started in the
 * last Execute has called back.
 */
using System.Collections.Generic;
using Fenralor.Utils.Animations;
using UnityEngine;

namespace Game
{
    public class ConveyorExecutor : IEnvironmentExecutor
    {
        private readonly LevelGraph        graph;

        private List <Node> conveyors;
        private List <Node> movables;

        /// <summary>
        /// Move animations in flight. Each removes itself in its completion callback.
        /// </summary>
        private List<IAnimator> animators = new List<IAnimator>();

        public ConveyorExecutor (Player player, LevelGraph graph)
        {
            this.graph = graph;
            conveyors  = graph.GetNodes<IConveyor>();
            movables   = graph.GetNodes<IMovable>();
        }

        public bool Completed { get; private set; }
        public int Priority   => 10;
        public bool Final     => false;
        public bool Continuous=> false;
        public bool First     => true;

        public void Execute ()
        {
            for (int i = 0; i < conveyors.Count; i ++)
            {
                Node       conveyor   = conveyors[i];
                IConveyor conveyorObj = conveyor.SourceElement as IConveyor;

                if (conveyorObj.IsRunning)
                {
                    for (int j = 0; j < movables.Count; j ++)
                    {
                        Node movableNode = movables[j];

                        // A squared distance below 0.020000001 means a distance under about 0.141,
                        // so only movables sitting on the conveyor's surface point are moved.
                        if ((movableNode.Position - conveyor.SurfacePosition).sqrMagnitude < 0.020000001f)
                        {
                            Vector3 dest = movableNode.Position + conveyorObj.CurrentDirection;

                            if (HasPlaceToGo(movableNode, dest))
                            {
                                EasedMoveAnimationHelper helper = new EasedMoveAnimationHelper(movableNode.SourceElement, dest);
                                animators.Add(helper);
                                helper.Animate (()=>
                                                {
                                                    // After the animation the graph node takes the new
                                                    // position and its neighbours are marked dirty, then
                                                    // Completed is recomputed from the animations still
                                                    // running.
                                                    movableNode.UpdatePosition();
                                                    graph.MarkSurroundingDirty(movableNode);

                                                    animators.Remove(helper);
                                                    Completed = animators.Count == 0;
                                                });
                            }
                        }
                    }
                }

                // The direction is reset for every conveyor, running or not, after its movables
                // have been handled.
                conveyorObj.ResetDirection();
            }

            // If no animation started, Completed is true as soon as Execute returns.
            Completed = animators.Count == 0;
        }

        public void Dispose ()
        {
        }

        /// <summary>
        /// The result depends only on dest: true when any surface node lies within 0.5 of it.
        /// </summary>
        private bool HasPlaceToGo (Node movableNode, Vector3 dest)
        {
            List<Node> nodes = graph.GetNodesAtPosition <ISurface>(dest, 0.5f);

            return nodes.Count > 0;
        }
    }
}
