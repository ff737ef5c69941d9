/*
 * Offers walking moves. GetInput collects the active links from the player's node to nodes that
 * are not swimmable, allow the player and differ in height by less than 0.2, and bundles them in
 * one WalkInput. Evaluate is empty. Under a showable hint, only the first link whose far end
 * matches the hint's player target is used, and these checks are skipped.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Fenralor.Utils.Services;

namespace Game
{
    public class WalkRule : IPuzzleRule
    {
        private readonly Player player;

        private readonly LevelGraph graph;

        private readonly HintPlaybackService hintPlaybackService;

        public WalkRule(Player player, LevelGraph graph)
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
            if (hintPlaybackService.PlaybackRunning && hintPlaybackService.CurrentHint != null && hintPlaybackService.CurrentHint.CommandType != CommandConstants.WALK_COMMAND)
            {
                return inputs;
            }

            // Swimming or riding a vehicle rules out walking; carrying a plank does not.
            if (player.CurrentNode.SourceElement is ISwimmable || player.CurrentVehicle != null) return inputs;

            // Get links from player
            var links = graph.GetLinksFrom(player.CurrentNode, includeInactiveLinks: false);

            // Walk these links
            var walkLinks = new List<Link>();

            if (hintPlaybackService.CanShowCurrentHint)
            {
                for (int idx = 0; idx < links.Count; idx++)
                {
                    var hint = hintPlaybackService.CurrentHint;
                    if (hintPlaybackService.HintTargetPositionValid(links[idx].Other(player.CurrentNode).SurfacePosition, hint.positionPlayerTarget))
                    {
                        walkLinks.Add(links[idx]);
                        inputs.Add(new WalkInput(player, walkLinks));
                        return inputs;
                    }
                }
            }
            else
            {
                for (int idx = 0; idx < links.Count; idx++)
                {
                    if (links[idx].Other(player.CurrentNode).SourceElement is ISwimmable
                        || player.CurrentNode.SourceElement is ISwimmable
                        || links[idx].Other(player.CurrentNode).SourceElement.AllowPlayer == false)
                    {
                        continue;
                    }

                    // Walking tolerates a height step of up to 0.2, twice the 0.1 used for
                    // swimming: surfaces at 1.0 and 1.15 pass, while 1.0 and 1.25 fail.
                    if (Mathf.Abs(links[idx].NodeA.SurfacePosition.y - links[idx].NodeB.SurfacePosition.y) < 0.2f)
                    {
                        walkLinks.Add(links[idx]);
                    }
                }

                // All walkable links travel together in one WalkInput; with none, the list stays
                // empty.
                if (walkLinks.Count > 0)
                {
                    inputs.Add(new WalkInput(player, walkLinks));
                }
            }

            return inputs;

        }


    }
}
