/*
 * Offers a step from dry ground into a linked swimmable node. Nothing is cached in Evaluate.
 * GetInput rejects a player who is already on a swimmable node, holding a plank or in a vehicle,
 * then collects links to swimmable nodes whose ends are nearly level into a single input. Hint
 * playback restricts the rule to the enter-water command and, when a hint can be shown, to the
 * link matching the hint's player target.
 */
using Fenralor.Utils.Services;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class EnterWaterRule : IPuzzleRule
    {
        private readonly Player player;
        private readonly LevelGraph graph;
        private readonly HintPlaybackService hintPlaybackService;

        public EnterWaterRule(Player player, LevelGraph graph)
        {
            this.player = player;
            this.graph = graph;
            hintPlaybackService = GlobalServiceLocator.Instance.Get<HintPlaybackService>();
        }

        public void Evaluate()
        {
        }

        public List<IPuzzleInput> GetInput()
        {
            var inputs = new List<IPuzzleInput>();
            if (hintPlaybackService.PlaybackRunning == true && hintPlaybackService.CurrentHint != null && hintPlaybackService.CurrentHint.CommandType != CommandConstants.ENTER_WATER_COMMAND)
            {
                return inputs;
            }
            // Player is already swimming...
            if (player.CurrentNode.SourceElement is ISwimmable == true)
            {
                return inputs;
            }
            if (player.Inventory.Has<Plank>() || player.CurrentVehicle != null)
            {
                return inputs;
            }
            List<Link> links = graph.GetLinksFrom(player.CurrentNode);
            List<Link> linksValid = new List<Link>();
            if (hintPlaybackService.CanShowCurrentHint)
            {
                for (int i = 0; i < links.Count; i++)
                {
                    HintEntry entry = hintPlaybackService.CurrentHint;
                    // Only the first link matching the hint target is used, and no swimmable or
                    // height check applies to it.
                    if (hintPlaybackService.HintTargetPositionValid(links[i].Other(player.CurrentNode).SurfacePosition, entry.positionPlayerTarget) == true)
                    {
                        linksValid.Add(links[i]);
                        inputs.Add(new EnterWaterInput(player, linksValid));
                        return inputs;
                    }
                }
            }
            else
            {
                for (int i = 0; i < links.Count; i++)
                {
                    Node node = links[i].Other(player.CurrentNode);
                    if (node.SourceElement is ISwimmable == true)
                    {
                        // Abs makes the test independent of which end is NodeA; a 0.15 difference
                        // passes, 0.2 does not.
                        if (Mathf.Abs(links[i].NodeA.SurfacePosition.y - links[i].NodeB.SurfacePosition.y) < 0.2f)
                        {
                            linksValid.Add(links[i]);
                        }
                    }
                }

                if (linksValid.Count > 0)
                {
                    inputs.Add(new EnterWaterInput(player, linksValid));
                }
            }
            return inputs;
        }
    }
}
