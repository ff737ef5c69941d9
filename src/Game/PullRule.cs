/*
 * Offers pull moves. Evaluate caches the pullable nodes near the player's current node, and
 * GetInput filters them into PullInput entries. Each entry pairs a target with the linked node
 * across from it on the player's side. While a hint is playing, only a pull hint gets through, and
 * when a hint can be shown, the first target whose across node matches the hint position is
 * returned alone. Evaluate must run before GetInput, because GetInput reads the cached list.
 */
using UnityEngine;
using System.Collections.Generic;
using Fenralor.Utils.Services;

namespace Game
{
    public class PullRule : IPuzzleRule
    {
        private readonly Player player;

        private readonly LevelGraph graph;

        private readonly HintPlaybackService hintPlaybackService;


        /// <summary>
        /// Null until Evaluate runs, and GetInput iterates it without a null check.
        /// </summary>
        private List<Node> nearbyNodes;


        public PullRule(Player player, LevelGraph graph)
        {
            this.player = player;
            this.graph = graph;
            this.hintPlaybackService = GlobalServiceLocator.Instance.Get<HintPlaybackService>();
        }


        public void Evaluate()
        {
            nearbyNodes = graph.GetNearby<IPullable>(player.CurrentNode, includeNodesBelow: false);
        }


        public List<IPuzzleInput> GetInput()
        {
            List<IPuzzleInput> inputs = new List<IPuzzleInput>();

            // A running hint for any other command gives no pull options at all.
            if (hintPlaybackService.PlaybackRunning && hintPlaybackService.CurrentHint != null && hintPlaybackService.CurrentHint.CommandType != CommandConstants.PULL_COMMAND)
            {
                return inputs;
            }

            var slippery = player.CurrentNode.SourceElement as ISlippery;
            // No pulling while swimming, carrying a plank, standing where IsSlippery is true,
            // riding a vehicle or standing on a plank.
            if (player.CurrentNode.SourceElement is ISwimmable || player.Inventory.Has<Plank>() || (slippery != null && slippery.IsSlippery) || player.CurrentVehicle != null || player.CurrentNode.SourceElement.IsPlank()) return inputs;

            for (int idx = 0; idx < nearbyNodes.Count; idx++)
            {
                var possibleTarget = nearbyNodes[idx];
                var hasMovableOnTop = graph.HasNodeStackedOnTop<IMovable>(possibleTarget);
                if (possibleTarget.SourceElement.IsFloating() || hasMovableOnTop) continue;

                var surfaceBelow = graph.NodeBelow<PuzzleElement>(possibleTarget, false);

                if (surfaceBelow == null) continue;

                // The target must sit level with the player's surface: at 1.05 against 1.0 the
                // difference is 0.05 and it passes, while 1.2 fails.
                if (Mathf.Abs(possibleTarget.Position.y - player.CurrentNode.SurfacePosition.y) >= 0.1f) continue;

                // If surface is completely obstructed, the object can't be pulled
                if (graph.IsObstructed(surfaceBelow, player.CurrentNode, possibleTarget)) continue;

                // Find node in opposite direction of movable
                var nodeAcross = graph.LinkedNodeAcross(possibleTarget, player.CurrentNode);

                if (nodeAcross == null) continue;

                if (nodeAcross.SourceElement is ISwimmable || nodeAcross.SourceElement.IsFloating()) continue;

                if (hintPlaybackService.CanShowCurrentHint)
                {
                    var hint = hintPlaybackService.CurrentHint;
                    if (nodeAcross != null && hintPlaybackService.HintTargetPositionValid(nodeAcross.SurfacePosition, hint.positionOfInteractable))
                    {
                        inputs.Add(new PullInput(possibleTarget, player, nodeAcross, graph));
                        return inputs;
                    }
                }
                else
                {
                    // Without a hint, the across node must also be within 0.1 of the player's
                    // height, so the pull stays on one level.
                    if (Mathf.Abs(nodeAcross.SurfacePosition.y - player.CurrentNode.SurfacePosition.y) < 0.1f)
                    {
                        inputs.Add(new PullInput(possibleTarget, player, nodeAcross, graph));
                    }
                }
            }

            return inputs;
        }

    }
}
