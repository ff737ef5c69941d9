/*
 * Offers swimming moves from the player's node. GetInput collects the active links whose two ends
 * are both swimmable and level, and wraps them all in one SwimInput. Evaluate does nothing, so
 * GetInput can be called on its own. When a hint can be shown, the first link whose far end
 * matches the hint's player target becomes the only swim link, with no swimmable check.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Fenralor.Utils.Services;

namespace Game
{
    public class SwimRule : IPuzzleRule
    {
        private readonly Player player;

        private readonly LevelGraph graph;

        private readonly HintPlaybackService hintPlaybackService;


        public SwimRule(Player player, LevelGraph graph)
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

            if (hintPlaybackService.PlaybackRunning && hintPlaybackService.CurrentHint != null && hintPlaybackService.CurrentHint.CommandType != CommandConstants.SWIM_COMMAND)
            {
                return inputs;
            }

            // Carrying a plank or riding a vehicle blocks swimming, whatever the node.
            if (player.Inventory.Has<Plank>()) return inputs;

            if (player.CurrentVehicle != null)
            {
                return inputs;
            }

            // Get links from player
            var links = graph.GetLinksFrom(player.CurrentNode, includeInactiveLinks: false);

            // Swim these links
            var swimLinks = new List<Link>();

            if (hintPlaybackService.CanShowCurrentHint)
            {
                for (int idx = 0; idx < links.Count; idx++)
                {
                    var hint = hintPlaybackService.CurrentHint;
                    if (hintPlaybackService.HintTargetPositionValid(links[idx].Other(player.CurrentNode).SurfacePosition, hint.positionPlayerTarget))
                    {
                        swimLinks.Add(links[idx]);
                        inputs.Add(new SwimInput(player, swimLinks));
                        return inputs;
                    }
                }
            }
            else
            {
                for (int idx = 0; idx < links.Count; idx++)
                {
                    if (links[idx].NodeA.SourceElement is ISwimmable && links[idx].NodeB.SourceElement is ISwimmable)
                    {
                        // Both ends must be within 0.1 in height, so surfaces at 0.0 and 0.05
                        // qualify.
                        if (Mathf.Abs(links[idx].NodeA.SurfacePosition.y - links[idx].NodeB.SurfacePosition.y) < 0.1f)
                        {
                            swimLinks.Add(links[idx]);
                        }
                    }
                }

                // A single SwimInput carries every qualifying link; with none, no input is
                // produced.
                if (swimLinks.Count > 0)
                {
                    inputs.Add(new SwimInput(player, swimLinks));
                }
            }

            return inputs;
        }
    }
}
