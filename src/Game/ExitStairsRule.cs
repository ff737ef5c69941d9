/*
 * Offers the step off a stairs node onto a linked non-stairs node. Evaluate caches nothing;
 * GetInput checks each link from the player's node on each call. A plank or a vehicle blocks the
 * move, and hint playback admits only an exit-stairs hint. A showable hint picks the single link
 * whose far end is the hint's player target.
 */
using Fenralor.Utils.Services;
using Swizzle;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class ExitStairsRule : IPuzzleRule
    {
        private readonly Player player;
        private readonly LevelGraph graph;
        private readonly HintPlaybackService hintPlaybackService;

        public ExitStairsRule(Player player, LevelGraph graph)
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
            if (hintPlaybackService.PlaybackRunning == true && hintPlaybackService.CurrentHint != null && hintPlaybackService.CurrentHint.CommandType != CommandConstants.EXIT_STAIRS_COMMAND)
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
                    // The first matching link alone goes into the input, skipping the direction
                    // and height checks.
                    if (hintPlaybackService.HintTargetPositionValid(links[i].Other(player.CurrentNode).SurfacePosition, entry.positionPlayerTarget) == true)
                    {
                        linksValid.Add(links[i]);
                        inputs.Add(new ExitStairsInput(player, linksValid));
                        return inputs;
                    }
                }
            }
            else
            {
                for (int i = 0; i < links.Count; i++)
                {
                    Node aNode = player.CurrentNode;
                    Node bNode = links[i].Other(aNode);
                    // The player must be on stairs and the target off them. The stairs tests run
                    // first, so InTravelDirection only casts a Stairs node.
                    if (bNode.SourceElement is Stairs == true || aNode.SourceElement is Stairs == false || InTravelDirection(aNode, bNode) == false)
                    {
                        continue;
                    }
                    // Check for forward moves from higher to lower level
                    if (Mathf.Abs(bNode.SurfacePosition.y - aNode.SurfacePosition.y) <= 0.1f)
                    {
                        continue;
                    }
                    linksValid.Add(links[i]);
                }

                if (linksValid.Count > 0)
                {
                    inputs.Add(new ExitStairsInput(player, linksValid));
                }
            }            
            return inputs;
        }

        /// <summary>
        /// Uses the stairs the player stands on. The offset is not normalized, so the 0.9 threshold
        /// also depends on step length, and alignment of either sign passes.
        /// </summary>
        private bool InTravelDirection(Node fromNode, Node toNode)
        {
            Vector3 travelDir = (toNode.Position.x0z() - fromNode.Position.x0z());
            Vector3 stairsDir = ((Stairs)fromNode.SourceElement).SurfaceForward;

            return Mathf.Abs(Vector3.Dot(travelDir, stairsDir)) > 0.9f;
        }        
    }
}
