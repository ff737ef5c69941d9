/*
 * Offers stair moves. GetInput keeps the active links from the player's node where both ends are
 * Stairs and hands them to one TraverseStairsInput. Evaluate is empty. Under a showable hint, the
 * first link whose far end matches the hint's player target is used alone, without the stairs
 * check.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Fenralor.Utils.Services;

namespace Game
{
    public class TraverseStairsRule : IPuzzleRule
    {
        private readonly Player player;

        private readonly LevelGraph graph;

        private readonly HintPlaybackService hintPlaybackService;

        public TraverseStairsRule(Player player, LevelGraph graph)
        {
            this.player = player;
            this.graph = graph;
            this.hintPlaybackService = GlobalServiceLocator.Instance.Get<HintPlaybackService>();
        }


        public void Evaluate()
        {
        }


        public List<IPuzzleInput> GetInput()
        {
            List<IPuzzleInput> inputs = new List<IPuzzleInput>();

            // Swimming, carrying a plank, riding a vehicle or a running hint for another command
            // each give an empty list.
            if (player.CurrentNode.SourceElement is ISwimmable || player.Inventory.Has<Plank>() || player.CurrentVehicle != null || 
             (hintPlaybackService.PlaybackRunning && hintPlaybackService.CurrentHint != null && hintPlaybackService.CurrentHint.CommandType != CommandConstants.TRAVERSE_STAIRS_COMMAND))
            {
                return inputs;
            }

            // Get links from player
            var links = graph.GetLinksFrom(player.CurrentNode, includeInactiveLinks: false);

            // Traverse stairs these links
            var stairLinks = new List<Link>();

            if (hintPlaybackService.CanShowCurrentHint)
            {
                for (int idx = 0; idx < links.Count; idx++)
                {
                    var hint = hintPlaybackService.CurrentHint;
                    if (hintPlaybackService.HintTargetPositionValid(links[idx].Other(player.CurrentNode).SurfacePosition, hint.positionPlayerTarget))
                    {
                        stairLinks.Add(links[idx]);
                        inputs.Add(new TraverseStairsInput(player, stairLinks));
                        return inputs;
                    }
                }
            }
            else
            {
                for (int idx = 0; idx < links.Count; idx++)
                {
                    // nodeA is always the player's node, so only stair-to-stair links from the
                    // player qualify; no height test applies here.
                    Node nodeA = player.CurrentNode;
                    Node nodeB = links[idx].Other(nodeA);

                    if (nodeB.SourceElement is Stairs && nodeA.SourceElement is Stairs)
                    {
                        stairLinks.Add(links[idx]);
                    }
                }

                // With no qualifying link, no input is produced.
                if (stairLinks.Count > 0)
                {
                    inputs.Add(new TraverseStairsInput(player, stairLinks));
                }
            }

            return inputs;
        }
    }
}
