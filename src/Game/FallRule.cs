/*
 * Offers a drop from the player's node to a linked node more than 0.4 lower. Evaluate collects
 * nearby player-blocking and surface nodes into blockingNodes, which LinkBlocked reads, so
 * Evaluate must come before GetInput. GetInput rejects swimming and vehicle states. It skips links
 * that are blocked, touch stairs at either end or lead to a node that disallows the player, and
 * gathers the remaining falls into one input. Hint playback narrows the choice as in the other
 * rules.
 */
using Fenralor.Utils.Services;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class FallRule : IPuzzleRule
    {
        private readonly Player player;
        private readonly LevelGraph graph;
        private readonly HintPlaybackService hintPlaybackService;
        private List<Node> blockingNodes;

        public FallRule(Player player, LevelGraph graph)
        {
            this.player = player;
            this.graph = graph;
            hintPlaybackService = GlobalServiceLocator.Instance.Get<HintPlaybackService>();
        }

        public void Evaluate()
        {
            blockingNodes = graph.GetNearby<IPlayerBlockable>(player.CurrentNode);
            // A node that is both blockable and a surface appears twice; the list is only read in
            // order, never deduplicated.
            blockingNodes.AddRange(graph.GetNearby<ISurface>(player.CurrentNode));
        }

        public List<IPuzzleInput> GetInput()
        {
            var inputs = new List<IPuzzleInput>();
            if (hintPlaybackService.PlaybackRunning == true && hintPlaybackService.CurrentHint != null && hintPlaybackService.CurrentHint.CommandType != CommandConstants.FALL_COMMAND)
            {
                return inputs;
            }

            Node playerNode = player.CurrentNode;
            if (playerNode.SourceElement is ISwimmable || player.CurrentVehicle != null)
            {
                return inputs;
            }

            List<Link> links = graph.GetLinksFrom(playerNode);
            List<Link> linksValid = new List<Link>();
            if (hintPlaybackService.CanShowCurrentHint)
            {
                for (int i = 0; i < links.Count; i++)
                {
                    HintEntry entry = hintPlaybackService.CurrentHint;
                    // The first link matching the hint target is taken without the block, stairs
                    // or height checks.
                    if (hintPlaybackService.HintTargetPositionValid(links[i].Other(player.CurrentNode).SurfacePosition, entry.positionPlayerTarget) == true)
                    {
                        linksValid.Add(links[i]);
                        inputs.Add(new FallInput(player, linksValid));
                        return inputs;
                    }
                }
            }
            else
            {
                for (int i = 0; i < links.Count; i++)
                {
                    Node other = links[i].Other(playerNode);
                    if (LinkBlocked(playerNode, other))
                    {
                        continue;
                    }
                    // One of our links is stairs...
                    if (other.SourceElement is Stairs || playerNode.SourceElement is Stairs)
                    {
                        continue;
                    }
                    if (links[i].Other(player.CurrentNode).SourceElement.AllowPlayer == false)
                    {
                        continue;
                    }
                    // Check for forward moves higher than one level
                    if (playerNode.SurfacePosition.y - other.SurfacePosition.y > 0.4f)
                    {
                        // A player at 1.5 and a target at 1.0 differ by 0.5, so the link is a
                        // fall; a target at 1.2 gives a 0.3 drop and is skipped.
                        linksValid.Add(links[i]);
                    }
                }

                if (linksValid.Count > 0)
                {
                    inputs.Add(new FallInput(player, linksValid));
                }
            }
            return inputs;
        }

        /// <summary>
        /// The obstruction test does not involve the loop's node, so the first entry decides. If
        /// the link is obstructed, that entry's IsBlocking is returned; otherwise no later entry
        /// changes the answer and the result is false. An empty list also gives false.
        /// </summary>
        private bool LinkBlocked(Node nodeA, Node nodeB)
        {
            for (int i = 0; i < blockingNodes.Count; i++)
            {
                Node blockingNode = blockingNodes[i];
                Node nodeAAdjust = null;
                // For a pushable node, the surface below it is also tested as a start point, with
                // nodeA passed as the third argument to IsObstructed.
                if (nodeA.SourceElement is IPushable == true)
                {
                    nodeAAdjust = graph.NodeBelow<ISurface>(nodeA, false);
                }
                if (graph.IsObstructed(nodeA, nodeB) || (nodeAAdjust != null && graph.IsObstructed(nodeAAdjust, nodeB, nodeA)))
                {
                    return blockingNode.SourceElement.IsBlocking;
                }
            }
            return false;
        }        
    }
}
