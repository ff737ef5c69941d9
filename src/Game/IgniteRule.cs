/*
 * Offers lighting nearby flammable objects with the lantern. Evaluate gathers nearby IFlammable
 * nodes and filters them, either by hint target or by state and visibility. It then keeps only the
 * higher of any coincident nodes, and GetInput wraps the whole remaining list in one IgniteInput.
 * Because filtering happens in Evaluate, the hint state seen there decides the list GetInput uses.
 */
using Fenralor.Utils.Services;
using System.Collections.Generic;

namespace Game
{
    public class IgniteRule : IPuzzleRule
    {
        private readonly Player player;
        private readonly LevelGraph graph;
        private readonly HintPlaybackService hintPlaybackService;
        private List<Node> flammables;

        public IgniteRule(Player player, LevelGraph graph)
        {
            this.player = player;
            this.graph = graph;
            hintPlaybackService = GlobalServiceLocator.Instance.Get<HintPlaybackService>();
        }

        public void Evaluate()
        {
            flammables = graph.GetNearby<IFlammable>(player.CurrentNode);

            // Iterating backwards keeps RemoveAt from skipping entries.
            for (int i = flammables.Count - 1; i >= 0; i--)
            {
                Node flammable = flammables[i];
                if (hintPlaybackService.CanShowCurrentHint)
                {
                    if (hintPlaybackService.HintTargetPositionValid(flammable.SurfacePosition, hintPlaybackService.CurrentHint.positionOfInteractable) == false)
                    {
                        flammables.RemoveAt(i);
                        continue;
                    }
                }
                else
                {
                    bool isAflame = flammable.SourceElement.IsAflame();
                    bool obscured = graph.IsObstructed(player.CurrentNode, flammable);
                    bool explodeable = (flammable.SourceElement is IExplodeable);
                    bool onSameNode = graph.OnSameNode(player.CurrentNode, flammable);
                    // Outside hint mode, nodes that are already burning, obstructed from the
                    // player, explodeable or sharing the player's node are dropped.
                    if (isAflame || obscured || explodeable || onSameNode)
                    {
                        flammables.RemoveAt(i);
                        continue;
                    }
                }
            }

            RemoveDuplicates();
        }

        public List<IPuzzleInput> GetInput()
        {
            var inputs = new List<IPuzzleInput>();
            // Player in water? can't do action...
            if (player.CurrentNode.SourceElement is ISwimmable || player.Inventory.Has<Plank>() || player.CurrentVehicle != null || hintPlaybackService.PlaybackRunning == true && hintPlaybackService.CurrentHint != null && hintPlaybackService.CurrentHint.CommandType != CommandConstants.IGNITE_COMMAND)
            {
                return inputs;
            }

            if (player.Inventory.Has<Lantern>() && flammables.Count > 0)
            {
                // The list itself is passed, so every remaining flammable is a target of the
                // single input.
                inputs.Add(new IgniteInput(player, player.Inventory.Get<Lantern>().SourceElement as ICollectible, flammables, graph));
            }
            return inputs;
        }

        /// <summary>
        /// Each node joins at most one coincident pair. Once A and B pair, any pair with A or B is
        /// skipped, so with three coincident nodes A, B and C only the lower of A and B is removed
        /// and C stays. Removal is deferred so the scan's indices stay valid.
        /// </summary>
        private void RemoveDuplicates()
        {
            List<Node> toRemove = new List<Node>();
            List<Node> allNodesFound = new List<Node>();
            for (int i = 0; i < flammables.Count; i++)
            {
                for (int j = i + 1; j < flammables.Count; j++)
                {
                    Node nodeA = flammables[i];
                    Node nodeB = flammables[j];
                    if (allNodesFound.Contains(nodeA) || allNodesFound.Contains(nodeB))
                    {
                        continue;
                    }
                    if (graph.OnSameNode(nodeA, nodeB))
                    {
                        // Remove the lower of the two coincident nodes
                        Node toDelete = (nodeA.SurfacePosition.y >= nodeB.SurfacePosition.y) ? nodeB : nodeA;
                        toRemove.Add(toDelete);
                        allNodesFound.Add(nodeA);
                        allNodesFound.Add(nodeB);
                    }
                }
            }
            for (int i = 0; i < toRemove.Count; i++)
            {
                flammables.Remove(toRemove[i]);
            }
        }
    }
}
