/*
 * Moves each environment traverser one step per Execute along its current direction and reverses
 * it after TotalSteps steps. A traverser flagged SkipFirstExecution only clears that flag on its
 * first call. One whose Anchor is still in the graph does not move. A move records the previous
 * node, then teleports onto the highest surface node at the next position, and StepTaken runs
 * whether or not a destination was found. Completed is true after every call.
 */
using System.Collections.Generic;
using Swizzle;
using UnityEngine;

namespace Game
{
    public class EnvironmentTraverseExecutor : IEnvironmentExecutor
    {
        private readonly LevelGraph graph;
        private readonly List<Node> traversers;

        public EnvironmentTraverseExecutor(Player player, LevelGraph graph)
        {
            this.graph = graph;
            traversers = graph.GetNodes<IEnvironmentTraverser>();
        }

        public bool Completed { get; private set; }
        public bool Continuous=>false;
        public int  Priority  => 200;
        public bool Final     => false;
        public bool First     => !Final;


        public void Execute()
        {
            for (int i = 0; i < traversers.Count; i++)
            {
                Traverse(traversers[i]);
            }

            Completed = true;
        }

        private void Traverse(Node traverserNode)
        {
            IEnvironmentTraverser traverser = traverserNode.SourceElement as IEnvironmentTraverser;

            if (traverser.SkipFirstExecution)
            {
                traverser.SkipFirstExecution = false;
            }
            else if (!graph.NodeExists(traverser.Anchor))
            {
                // Looks one horizontal unit ahead, with a radius of 12, and takes the highest
                // surface found there.
                List<Node> candidates = graph.GetNodesAtPosition<ISurfaceIdentifiable>(traverserNode.SurfacePosition + traverser.CurrentDirection.x0z().normalized, 12f, false);

                Node dest = GraphHelper.GetHighestNode(candidates);

                if (dest != null)
                {
                    // Recorded before TeleportNode, so the lookup uses the traverser's position
                    // before the move.
                    SetPreviousNode(traverserNode);
                    traverserNode.TeleportNode(dest.SurfacePosition);

                    // Example: TotalSteps is 3 and CurrentSteps is 2. This step makes it 3, so it
                    // resets to 0 and the direction flips, sending the traverser back along the
                    // same line.
                    traverser.CurrentSteps ++;
                    if (traverser.CurrentSteps >= traverser.TotalSteps)
                    {
                        traverser.CurrentSteps     = 0;
                        traverser.CurrentDirection = -traverser.CurrentDirection;
                    }
                }

                // Called even when no destination was found and the traverser stayed put.
                traverser.StepTaken();
            }
        }

        /// <summary>
        /// Searches one unit ahead within radius 1 for a surface node that OnSameNode pairs with
        /// the traverser and that is not itself a traverser. The first match becomes PreviousNode.
        /// Otherwise it falls back to the surface node nearest the traverser's position.
        /// </summary>
        private void SetPreviousNode(Node traverserNode)
        {
            IEnvironmentTraverser traverser = traverserNode.SourceElement as IEnvironmentTraverser;

            List<Node> candidates = graph.GetNodesAtPosition <ISurfaceIdentifiable> (traverserNode.SurfacePosition + traverser.CurrentDirection.x0z().normalized, 1f, false);

            for (int i = 0; i < candidates.Count; i++)
            {
                if (graph.OnSameNode (candidates[i], traverserNode) && !(candidates[i].SourceElement is IEnvironmentTraverser))
                {
                    traverser.PreviousNode = candidates[i];
                    return ;
                }
            }

            traverser.PreviousNode = graph.FindNearest<ISurfaceIdentifiable>(traverserNode.Position);
        }

        public void Dispose()
        {
        }
    }
}
