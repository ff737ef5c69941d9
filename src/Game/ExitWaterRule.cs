/*
 * Offers the step out of water onto a linked non-swimmable node. GetInput runs only when the
 * player's node is swimmable and hint playback allows the exit-water command. It then collects
 * links to dry nodes whose ends are within 0.2 in height into one input, or in hint mode picks the
 * first link that reaches the hint's player target. Evaluate caches nothing.
 */
using Fenralor.Utils.Services;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class ExitWaterRule : IPuzzleRule
    {
        private readonly Player player;
        private readonly LevelGraph graph;
        private readonly HintPlaybackService hintPlaybackService;

        public ExitWaterRule(Player player, LevelGraph graph)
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
            if (hintPlaybackService.PlaybackRunning == true && hintPlaybackService.CurrentHint != null && hintPlaybackService.CurrentHint.CommandType != CommandConstants.EXIT_WATER_COMMAND)
            {
                return inputs;
            }
            PuzzleElement element = player.CurrentNode.SourceElement;
            if (element is ISwimmable == false)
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
                    // The matching link is accepted without the dry-node or height checks.
                    if (hintPlaybackService.HintTargetPositionValid(links[i].Other(player.CurrentNode).SurfacePosition, entry.positionPlayerTarget) == true)
                    {
                        linksValid.Add(links[i]);
                        inputs.Add(new ExitWaterInput(player, linksValid));
                        return inputs;
                    }
                }
            }
            else
            {
                for (int i = 0; i < links.Count; i++)
                {
                    Node node = links[i].Other(player.CurrentNode);
                    if (node.SourceElement is ISwimmable == false)
                    {
                        // With Abs, a dry bank 0.15 above or below the water surface is reachable,
                        // but one 0.25 away is not.
                        if (Mathf.Abs(links[i].NodeA.SurfacePosition.y - links[i].NodeB.SurfacePosition.y) < 0.2f)
                        {
                            linksValid.Add(links[i]);
                        }
                    }
                }

                if (linksValid.Count > 0)
                {
                    inputs.Add(new ExitWaterInput(player, linksValid));
                }
            }            
            return inputs;
        }
    }
}
