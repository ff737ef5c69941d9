/*
 * Offers ways out of the vehicle the player is riding. For each entrance of the current vehicle,
 * GetInput looks up the entrance's node and the surfaces just below and in front of it, and makes
 * an ExitVehicleInput for each usable one. Evaluate is empty. Nothing is offered while the player
 * is on foot.
 */
using UnityEngine;
using System.Collections.Generic;
using Fenralor.Utils.Services;

namespace Game
{
    public class VehicleExitRule : IPuzzleRule
    {
        private readonly Player player;

        private readonly LevelGraph graph;

        private readonly HintPlaybackService hintPlaybackService;


        public VehicleExitRule(Player player, LevelGraph graph)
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

            if (hintPlaybackService.PlaybackRunning && hintPlaybackService.CurrentHint != null && hintPlaybackService.CurrentHint.CommandType != CommandConstants.EXIT_VEHICLE_COMMAND)
            {
                return inputs;
            }

            if (player.CurrentVehicle == null) return inputs;

            for (int i = 0; i < player.CurrentVehicle.Entrances.Count; i++)
            {
                var entrance = player.CurrentVehicle.Entrances[i];
                var vehicleNode = graph.GetNode(entrance as PuzzleElement);
                // The probe point is half a unit down and half a unit along Forward, searched
                // within 0.2: an entrance at (2, 1, 3) facing +x probes (2.5, 0.5, 3).
                var exitNodes = graph.GetNodesAtPosition<ISurface>(entrance.Position - Vector3.up * 1f * 0.5f + entrance.Forward * 1f * 0.5f, 0.2f, false);

                for (int n = 0; n < exitNodes.Count; n++)
                {
                    var exitNode = exitNodes[n];

                    if (hintPlaybackService.CanShowCurrentHint)
                    {
                        var hint = hintPlaybackService.CurrentHint;
                        // The hint is matched against the vehicle node, not the exit node, so
                        // every exit found for a matching entrance is added.
                        if (hintPlaybackService.HintTargetPositionValid(vehicleNode.SurfacePosition, hint.positionOfInteractable))
                        {
                            inputs.Add(new ExitVehicleInput(player, graph, vehicleNode, exitNode));
                        }
                    }
                    else
                    {
                        // The exit surface must lie more than 0.1 below the entrance, and the
                        // graph must report no obstruction between the vehicle node and the exit.
                        if (entrance.Position.y > exitNodes[n].SurfacePosition.y + 0.1f && !graph.IsObstructed(vehicleNode, exitNodes[n]))
                        {
                            inputs.Add(new ExitVehicleInput(player, graph, vehicleNode, exitNode));
                        }
                    }

                }
            }

            return inputs;

        }
    }
}
