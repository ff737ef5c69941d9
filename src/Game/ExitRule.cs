/*
 * Produces the level-leaving command when the player stands at an exit. Evaluate caches all Exit
 * and Entrance nodes. GetInput needs those lists: it checks the exits against the player's
 * position and returns at most one command, linked to the entrance with the same ID when one
 * exists.
 */
using Fenralor.Utils;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class ExitRule : IPuzzleRule
    {
        private readonly Player player;
        private readonly LevelGraph graph;

        private List<Node> exitNodes;
        private List<Node> entranceNodes;

        public ExitRule(Player player, LevelGraph graph)
        {
            this.player = player;
            this.graph = graph;
        }

        public void Evaluate()
        {
            exitNodes = graph.GetNodes<Exit>();
            entranceNodes = graph.GetNodes<Entrance>();
        }

        public List<IPuzzleInput> GetInput()
        {
            var inputs = new List<IPuzzleInput>();
            if (player.CurrentVehicle != null)
            {
                return inputs;
            }
            for (int i = 0; i < exitNodes.Count; i++)
            {
                Node node = exitNodes[i];
                // Squared distances avoid a square root; only the first exit within the margin is
                // handled.
                if (Vector3.SqrMagnitude(node.SurfacePosition - player.CurrentNode.SurfacePosition) < DistanceConstants.SQR_CELL_MARGIN)
                {
                    Exit exit = (Exit)node.SourceElement;
                    // The exit is marked used on every GetInput call that finds the player on it,
                    // before any command is returned.
                    exit.MarkUsed();

                    for (int j = 0; j < entranceNodes.Count; j++)
                    {
                        Node entranceNode = entranceNodes[j];
                        if ((entranceNode.SourceElement as Entrance).ID == exit.ID)
                        {
                            inputs.Add(new NullInput(new ExitToEntranceCommand(player, node, entranceNode)));
                            Debug.Log($"{FrameTimestamp.Create()} created entrance command");
                            return inputs;
                        }
                    }

                    // Without an entrance sharing the ID, a plain exit command is issued.
                    inputs.Add(new NullInput(new ExitCommand(player, node)));
                    return inputs;
                }
            }
            return inputs;
        }
    }
}
