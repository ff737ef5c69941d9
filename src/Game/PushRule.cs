/*
 * Offers push moves. Evaluate caches the pushable nodes near the player. GetInput keeps those
 * resting on a surface at the player's height, unobstructed, and with a node across from the
 * player to push them onto, and wraps each in a PushInput. A running hint for another command
 * gives nothing, and a showable hint returns only the first target whose destination matches it.
 * GetInput also refills blockingNodes for each target before LinkBlocked reads it, so the two must
 * run in that order.
 */
using UnityEngine;
using System.Collections.Generic;
using Fenralor.Utils.Services;

namespace Game
{
    public class PushRule : IPuzzleRule
    {
        private readonly Player player;

        private readonly LevelGraph graph;

        private readonly HintPlaybackService hintPlaybackService;
        

        /// <summary>
        /// Set by Evaluate, so GetInput throws on null if Evaluate has not run.
        /// </summary>
        private List<Node> nearbyPushableNodes;

        /// <summary>
        /// Recomputed inside the loop for each candidate's supporting surface, and read only
        /// through LinkBlocked.
        /// </summary>
        private List<Node> blockingNodes;


        public PushRule(Player player, LevelGraph graph)
        {
            this.player = player;
            this.graph = graph;
            this.hintPlaybackService = GlobalServiceLocator.Instance.Get<HintPlaybackService>();
        }


        public void Evaluate()
        {
            nearbyPushableNodes = graph.GetNearby<IPushable>(player.CurrentNode, includeNodesBelow: false);
        }


        public List<IPuzzleInput> GetInput()
        {
            List<IPuzzleInput> inputs = new List<IPuzzleInput>();

            if (hintPlaybackService.PlaybackRunning && hintPlaybackService.CurrentHint != null && hintPlaybackService.CurrentHint.CommandType != CommandConstants.PUSH_COMMAND)
            {
                return inputs;
            }

            // Swimming, holding a plank or riding a vehicle rules out every push.
            if (player.CurrentNode.SourceElement is ISwimmable || player.Inventory.Has<Plank>() || player.CurrentVehicle != null) return inputs;

            for (int idx = 0; idx < nearbyPushableNodes.Count; idx++)
            {
                var possibleTarget = nearbyPushableNodes[idx];
                if (possibleTarget.SourceElement.IsFloating() || graph.HasNodeStackedOnTop<IMovable>(possibleTarget)) continue;

                var surfaceBelow = graph.NodeBelow<ISurface>(possibleTarget, false);

                if (surfaceBelow == null) continue;

                if (player.CurrentNode.SourceElement.IsFloating()) continue;

                blockingNodes = graph.GetNearby<IPlayerBlockable>(surfaceBelow, includeNodesBelow: false);

                // if the object is not on the same surface as the player
                if (Mathf.Abs(possibleTarget.Position.y - player.CurrentNode.SurfacePosition.y) >= 0.1f) continue;

                // If surface is completely obstructed, the object can't be pushed
                if (graph.IsObstructed(surfaceBelow, player.CurrentNode, possibleTarget)) continue;

                // Find node in opposite direction of movable
                var nodeAcross = graph.UnlinkedNodeAcrossForPushing(player.CurrentNode, possibleTarget);

                if (nodeAcross == null) continue;

                // If surface is completely obstructed, the object can't be pushed
                if ((graph.IsObstructed(surfaceBelow, nodeAcross, possibleTarget) || nodeAcross.SourceElement.IsFloating() || nodeAcross.SourceElement.IsPlank()) && !LinkBlocked(surfaceBelow, nodeAcross)) continue;

                if (hintPlaybackService.CanShowCurrentHint)
                {
                    var hint = hintPlaybackService.CurrentHint;
                    if (hintPlaybackService.HintTargetPositionValid(nodeAcross.SurfacePosition, hint.positionOfInteractable))
                    {
                        inputs.Add(new PushInput(possibleTarget, player, nodeAcross, graph));
                        return inputs;
                    }
                }
                else
                {
                    // Without a hint, the destination may be lower but not higher: for a target at
                    // y 1.0, a surface at 0.5 passes and one at 1.2 fails.
                    if (nodeAcross.SurfacePosition.y < possibleTarget.Position.y + 0.1f)
                    {
                        inputs.Add(new PushInput(possibleTarget, player, nodeAcross, graph));
                    }
                }
            }

            return inputs;
        }

        /// <summary>
        /// Returns the IsBlocking flag of the first cached blocking node once the graph reports
        /// nodeA to nodeB obstructed. It returns false when no blocking nodes are cached or no
        /// obstruction is reported.
        /// </summary>
        private bool LinkBlocked(Node nodeA, Node nodeB)
        {
            for (int idx = 0; idx < blockingNodes.Count; idx++)
            {
                var possibleObstruction = blockingNodes[idx];
                if (graph.IsObstructed(nodeA, nodeB))
                {
                    return possibleObstruction.SourceElement.IsBlocking;
                }
            }

            return false;
        }

    }
}
