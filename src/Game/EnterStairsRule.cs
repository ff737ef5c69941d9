/*
 * Offers a move from flat ground onto a stairs node linked to the player's node. Evaluate does
 * nothing; GetInput inspects the graph links from the current node on each call and gathers the
 * qualifying ones into one input. Holding a plank or riding a vehicle blocks the move. During hint
 * playback only a stairs-entering hint lets it through, and a showable hint narrows the choice to
 * the link whose far end is the hint's target.
 */
using Fenralor.Utils.Services;
using Swizzle;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class EnterStairsRule : IPuzzleRule
    {
        private readonly Player player;
        private readonly LevelGraph graph;
        private readonly HintPlaybackService hintPlaybackService;

        public EnterStairsRule(Player player, LevelGraph graph)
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
            if (hintPlaybackService.PlaybackRunning == true && hintPlaybackService.CurrentHint != null && hintPlaybackService.CurrentHint.CommandType != CommandConstants.ENTER_STAIRS_COMMAND)
            {
                return inputs;
            }

            if (player.Inventory.Has<Plank>() || player.CurrentVehicle != null)
            {
                return inputs;
            }

            List<Link> links = graph.GetLinksFrom(player.CurrentNode);
            List<Link> linksValid = new List<Link>();
            // In hint mode the first link whose far node matches the hint target becomes the sole
            // link of the input, without the stairs and direction checks below.
            if (hintPlaybackService.CanShowCurrentHint)
            {
                for (int i = 0; i < links.Count; i++)
                {
                    HintEntry entry = hintPlaybackService.CurrentHint;
                    if (hintPlaybackService.HintTargetPositionValid(links[i].Other(player.CurrentNode).SurfacePosition, entry.positionPlayerTarget) == true)
                    {
                        linksValid.Add(links[i]);
                        inputs.Add(new EnterStairsInput(player, linksValid));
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
                    // A link passes when the target is stairs and the current node is not, and
                    // either the move runs along the stairs' facing or the player is more than 0.4
                    // above the stairs node. For example, 1.0 down to 0.5 passes even off-axis.
                    // InTravelDirection is only reached once both stairs tests hold, so its cast
                    // to Stairs applies to a stairs node.
                    if (bNode.SourceElement is Stairs == false || aNode.SourceElement is Stairs == true || InTravelDirection(aNode, bNode) == false)
                    {
                        if (bNode.SourceElement is Stairs == false || aNode.SourceElement is Stairs == true)
                        {
                            continue;
                        }
                        // Check for moves from higher to lower level
                        if (aNode.SurfacePosition.y - bNode.SurfacePosition.y <= 0.4f)
                        {
                            continue;
                        }
                    }
                    // Player is swimmable, we'll enter the stairs with ExitWaterCommand
                    if (player.CurrentNode.SourceElement.IsSwimmable() == true)
                    {
                        continue;
                    }
                    linksValid.Add(links[i]);
                }

                if (linksValid.Count > 0)
                {
                    inputs.Add(new EnterStairsInput(player, linksValid));
                }
            }            
            return inputs;
        }

        /// <summary>
        /// Compares the horizontal offset with the stairs' SurfaceForward. The offset is not
        /// normalized, so the dot product grows with distance, and Abs lets moves both with and
        /// against the facing pass the 0.9 threshold.
        /// </summary>
        private bool InTravelDirection(Node fromNode, Node toNode)
        {
            Vector3 travelDir = (toNode.Position.x0z() - fromNode.Position.x0z());
            Vector3 stairsDir = ((Stairs)toNode.SourceElement).SurfaceForward;

            return Mathf.Abs(Vector3.Dot(travelDir, stairsDir)) > 0.9f;
        }
    }
}
