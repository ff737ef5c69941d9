using System.Collections;
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// Travels around to all the levels checkpoints, using the Player's checkpoint history to locate the used ones.
    /// </summary>
    public class CheckpointInitializer : IInitializer
    {
        private readonly Player player;
        private readonly LevelGraph graph;

        public CheckpointInitializer(Player player, LevelGraph graph)
        {
            this.player = player;
            this.graph = graph;
        }

        public void Initialize()
        {
            // Checkpoints are matched by exact surface position. A recorded checkpoint with no
            // node at that position is skipped.
            if (player.Checkpoints.Count > 0)
            {
                IEnumerable<Node> checkpointNodes = graph.GetNodes<Checkpoint>();

                for (int i = 0; i < player.Checkpoints.Count; ++i)
                {
                    Node checkpointNode = null;
                    foreach (Node node in checkpointNodes)
                    {
                        if (node.SurfacePosition == player.Checkpoints[i].Position)
                        {
                            checkpointNode = node;
                            break;
                        }
                    }

                    // We found a checkpoint we knew about
                    if (checkpointNode != null)
                    {
                        // Mark it used
                        Checkpoint element = (Checkpoint)checkpointNode.SourceElement;
                        element.MarkUsed();

                        // If this was the last known one, shut the gate behind it and stop
                        if (i == player.Checkpoints.Count - 1)
                        {
                            // Only the most recent checkpoint closes off the areas already
                            // visited; earlier ones are only marked used.
                            Checkpoint.DisableVisitedAreas(graph, checkpointNode);
                        }
                    }
                }
            }
        }
    }
}
