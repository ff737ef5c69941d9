/*
 * Offers boarding moves. Evaluate caches the nearby IVehicleEntrance nodes, and GetInput makes an
 * EnterVehicleInput for each entrance that is within reach, above the player and facing them. The
 * hint branch does not stop at the first match; it adds every entrance at the hint's interactable
 * position. Evaluate must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using Swizzle;
using Fenralor.Utils.Services;

namespace Game
{
    public class VehicleEntranceRule : IPuzzleRule
    {
        private readonly Player player;

        private readonly LevelGraph graph;

        private readonly HintPlaybackService hintPlaybackService;

        private List<Node> nearbyNodes;


        public VehicleEntranceRule(Player player, LevelGraph graph)
        {
            this.player = player;
            this.graph = graph;
            this.hintPlaybackService = GlobalServiceLocator.Instance.Get<HintPlaybackService>();
        }


        public void Evaluate()
        {
            nearbyNodes = graph.GetNearby<IVehicleEntrance>(player.CurrentNode, includeNodesBelow: false);
        }


        public List<IPuzzleInput> GetInput()
        {
            List<IPuzzleInput> inputs = new List<IPuzzleInput>();

            if (hintPlaybackService.PlaybackRunning && hintPlaybackService.CurrentHint != null && hintPlaybackService.CurrentHint.CommandType != CommandConstants.ENTER_VEHICLE_COMMAND)
            {
                return inputs;
            }

            // No boarding while swimming, carrying a plank or already riding a vehicle.
            if (player.CurrentNode.SourceElement is ISwimmable || player.Inventory.Has<Plank>() || player.CurrentVehicle != null) return inputs;

            for (int idx = 0; idx < nearbyNodes.Count; idx++)
            {
                var nearbyNode = nearbyNodes[idx];
                if (hintPlaybackService.CanShowCurrentHint)
                {
                    var hint = hintPlaybackService.CurrentHint;
                    if (hintPlaybackService.HintTargetPositionValid(nearbyNode.SurfacePosition, hint.positionOfInteractable))
                    {
                        inputs.Add(new EnterVehicleInput(player, graph, nearbyNode));
                    }
                }
                else
                {
                    var dir = (nearbyNode.Position - player.CurrentNode.SurfacePosition).xoz().normalized;
                    var entrance = nearbyNode.SourceElement as IVehicleEntrance;

                    // Reach test: the squared distance must be under SQR_HALF_DISTANCE, and the
                    // entrance must be more than 0.1 above the player's surface. entrance.Forward
                    // must have a dot below -0.6 with dir; a Forward pointing straight back at the
                    // player gives a dot of -1.
                    if (Vector3.SqrMagnitude(nearbyNode.Position - player.CurrentNode.SurfacePosition) < DistanceConstants.SQR_HALF_DISTANCE
                        && nearbyNode.Position.y > player.CurrentNode.SurfacePosition.y + 0.1f
                        && Vector3.Dot(dir, entrance.Forward) < -0.6f)
                    {
                        inputs.Add(new EnterVehicleInput(player, graph, nearbyNode));
                    }
                }
            }

            return inputs;
        }
    }
}
