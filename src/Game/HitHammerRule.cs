/*
 * Offers hitting a neighbouring hittable object with the hammer. Evaluate caches neighbouring
 * IHittable nodes that can currently be hit, and GetInput builds ToolHitInputs from that cache, so
 * the two must run in that order. Swimming, a plank, a vehicle or a hint for another command
 * yields nothing. A showable hint yields a single input for the first node matching its
 * interactable position.
 */
using Fenralor.Utils.Services;
using System.Collections.Generic;

namespace Game
{
    public class HitHammerRule : IPuzzleRule
    {
        private readonly Player player;
        private readonly LevelGraph graph;
        private readonly HintPlaybackService hintPlaybackService;
        private List<Node> neighbouringNodes;

        public HitHammerRule(Player player, LevelGraph graph)
        {
            this.player = player;
            this.graph = graph;
            hintPlaybackService = GlobalServiceLocator.Instance.Get<HintPlaybackService>();
        }

        public void Evaluate()
        {
            neighbouringNodes = graph.GetNeighbouring<IHittable>(player.CurrentNode);
            // Walking backwards keeps RemoveAt from shifting unvisited entries and skipping one.
            for (int i = neighbouringNodes.Count - 1; i >= 0; i--)
            {
                if ((neighbouringNodes[i].SourceElement as IHittable).CanBeHit == false)
                {
                    neighbouringNodes.RemoveAt(i);
                    continue;
                }
            }
        }

        public List<IPuzzleInput> GetInput()
        {
            var inputs = new List<IPuzzleInput>();
            if (hintPlaybackService.PlaybackRunning == true && hintPlaybackService.CurrentHint != null && hintPlaybackService.CurrentHint.CommandType != CommandConstants.TOOL_HIT_COMMAND)
            {
                return inputs;
            }

            if (player.CurrentNode.SourceElement is ISwimmable || player.Inventory.Has<Plank>() || player.CurrentVehicle != null)
            {
                return inputs;
            }
            // Outside hint mode, a hammer must be in the inventory and the node must sit more than
            // 0.1 above the player's surface: 1.2 passes against 1.0, but 1.05 does not.
            for (int i = 0; i < neighbouringNodes.Count; i++)
            {
                Node node = neighbouringNodes[i];
                if (hintPlaybackService.CanShowCurrentHint)
                {
                    HintEntry entry = hintPlaybackService.CurrentHint;
                    // This branch checks only the hint position, not the node's height.
                    if (hintPlaybackService.HintTargetPositionValid(node.SurfacePosition, entry.positionOfInteractable) == true)
                    {
                        List<Node> nodes = new List<Node>();
                        nodes.Add(node);
                        inputs.Add(new ToolHitInput(player, player.Inventory.Get<Hammer>().SourceElement as ICollectible, nodes, graph));
                        return inputs;
                    }
                }
                else if (player.Inventory.Has<Hammer>() && neighbouringNodes.Count > 0)
                {
                    // Check node is higher than player
                    if (node.Position.y > player.CurrentNode.SurfacePosition.y + 0.1f)
                    {
                        // Every matching node adds another input aimed at this node only.
                        inputs.Add(new ToolHitInput(player, player.Inventory.Get<Hammer>().SourceElement as ICollectible, new List<Node> { node }, graph));
                    }
                }                
            }
            return inputs;
        }
    }
}
