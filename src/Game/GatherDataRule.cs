/*
 * Offers collecting data points near the player. Evaluate caches nearby IDataPoint nodes. GetInput
 * requires that cache and adds one GatherDataInput per qualifying node, so several can be offered
 * at once. Swimming, a plank, a vehicle or a hint for another command yields none.
 */
using Fenralor.Utils.Services;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class GatherDataRule : IPuzzleRule
    {
        private readonly Player player;
        private readonly LevelGraph graph;
        private readonly HintPlaybackService hintPlaybackService;
        private List<Node> nearbyNodes;

        public GatherDataRule(Player player, LevelGraph graph)
        {
            this.player = player;
            this.graph = graph;
            hintPlaybackService = GlobalServiceLocator.Instance.Get<HintPlaybackService>();
        }

        public void Evaluate()
        {
            nearbyNodes = graph.GetNearby<IDataPoint>(player.CurrentNode);
        }

        public List<IPuzzleInput> GetInput()
        {
            var inputs = new List<IPuzzleInput>();
            // && binds tighter than ||, so the hint test forms one term alongside the three
            // player-state tests.
            if (player.CurrentNode.SourceElement is ISwimmable || player.Inventory.Has<Plank>() || player.CurrentVehicle != null || hintPlaybackService.PlaybackRunning == true && hintPlaybackService.CurrentHint != null && hintPlaybackService.CurrentHint.CommandType != CommandConstants.GATHER_DATA_COMMAND)
            {
                return inputs;
            }
            for (int i = 0; i < nearbyNodes.Count; i++)
            {
                Node node = nearbyNodes[i];
                IDataPoint dataPoint = node.SourceElement as IDataPoint;
                if (hintPlaybackService.CanShowCurrentHint)
                {
                    HintEntry entry = hintPlaybackService.CurrentHint;
                    // In hint mode a node qualifies only by matching the hint's interactable
                    // position; its Used flag and distance are not checked.
                    if (hintPlaybackService.HintTargetPositionValid(node.SurfacePosition, entry.positionOfInteractable) == true)
                    {
                        inputs.Add(new GatherDataInput(player, graph, node));
                    }
                }
                else if (dataPoint != null && !dataPoint.Used && Vector3.SqrMagnitude(node.Position - player.CurrentNode.SurfacePosition) < DistanceConstants.SQR_HALF_DISTANCE)
                {
                    // Check node is higher than player
                    if (node.Position.y > player.CurrentNode.SurfacePosition.y + 0.1f)
                    {
                        // Outside hint mode, a player surface at 1.0 accepts an unused data point
                        // at 1.2 within the half-distance radius, but not one at 1.05.
                        inputs.Add(new GatherDataInput(player, graph, node));
                    }
                }
            }
            return inputs;
        }
    }
}
