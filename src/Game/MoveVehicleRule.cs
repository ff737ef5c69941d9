/*
 * Offers driving the player's vehicle two units forward or backward. GetInput runs only while the
 * player is in a vehicle and hint playback allows the move-vehicle command. For each direction it
 * queries surface nodes at the destination and requires them all to be level with the vehicle and
 * unobstructed. It then emits a MoveVehicleInput flagged true for forward and false for backward,
 * so up to two inputs result. IsObstructed sweeps a box over the path and asks the graph helper
 * whether it blocks the link to the destination. Evaluate caches nothing.
 */
using Fenralor.Utils.Services;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class MoveVehicleRule : IPuzzleRule
    {
        private readonly Player player;
        private readonly LevelGraph graph;
        private readonly HintPlaybackService hintPlaybackService;

        public MoveVehicleRule(Player player, LevelGraph graph)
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
            if (player.CurrentVehicle == null || hintPlaybackService.PlaybackRunning == true && hintPlaybackService.CurrentHint != null && hintPlaybackService.CurrentHint.CommandType != CommandConstants.MOVE_VEHICLE_COMMAND)  
            {
                return inputs;
            }
            IVehicle vehicle = player.CurrentVehicle;
            // Create forward move?
            List<Node> nodes = graph.GetNodesAtPosition<ISurface>(vehicle.Position + vehicle.Forward * 1f * 2f, 1f, false);
            // Clear out any instance...
            Node destinationNode = null;
            // Each node found at the destination must be within 0.1 of the vehicle's height and
            // unobstructed. The first that fails clears the destination and stops the loop, so
            // when all pass, the last node in the list is used.
            for (int i = 0; i < nodes.Count; i++)
            {
                Node node = nodes[i];
                // At same height?
                if (Mathf.Abs(node.SurfacePosition.y - player.CurrentVehicle.Position.y) < 0.1f)
                {
                    // Check for obstruction
                    if (IsObstructed(vehicle, node, true) == false)
                    {
                        destinationNode = node;
                    }
                    else 
                    {
                        // Exit Loop
                        destinationNode = null;           
                        break;
                    }
                }
                else
                {
                    destinationNode = null;
                    break;
                }
            }
            if (destinationNode != null)
            {
                // Forward moves use CanShowCurrentHint to choose hint mode.
                if (hintPlaybackService.CanShowCurrentHint)
                {
                    Vector3 destinationSurfacePosition = destinationNode.SurfacePosition;
                    // The vehicle's own graph node is looked up; when that node's element is a
                    // Bus, the hint comparison uses the bus surface height in place of the
                    // destination's y.
                    Node driverNode = graph.GetNode(player.CurrentVehicle as PuzzleElement);
                    // The hint target uses the bus surface height when the driver node's element
                    // is a Bus.
                    if (driverNode.SourceElement is Bus bus) destinationSurfacePosition.y = bus.SurfaceHeight;

                    if (hintPlaybackService.HintTargetPositionValid(destinationSurfacePosition, hintPlaybackService.CurrentHint.positionIcon) == true)
                    {
                        inputs.Add(new MoveVehicleInput(player, graph, destinationNode, true));
                    }
                }
                else
                {
                    inputs.Add(new MoveVehicleInput(player, graph, destinationNode, true));
                }
            }

            // Create backward move?
            nodes = graph.GetNodesAtPosition<ISurface>(vehicle.Position - vehicle.Forward * 1f * 2f, 1f, true);
            // Clear out any instance...
            destinationNode = null;
            // The backward probe passes true as the last GetNodesAtPosition argument where the
            // forward probe passes false; the level and obstruction rules are the same.
            for (int i = 0; i < nodes.Count; i++)
            {
                Node node = nodes[i];
                // At same height?
                if (Mathf.Abs(node.SurfacePosition.y - player.CurrentVehicle.Position.y) < 0.1f)
                {
                    // Check for obstruction
                    if (IsObstructed(vehicle, node, false) == false)
                    {
                        destinationNode = node;
                    }
                    else
                    {
                        // Exit Loop
                        destinationNode = null;
                        break;
                    }
                }
                else
                {
                    destinationNode = null;
                    break;
                }
            }
            if (destinationNode != null)
            {
                // Backward moves enter hint mode whenever playback runs with a current hint, which
                // is a different test from the CanShowCurrentHint used for forward moves.
                if (hintPlaybackService.PlaybackRunning == true && hintPlaybackService.CurrentHint != null)
                {
                    Vector3 destinationSurfacePosition = destinationNode.SurfacePosition;
                    Node driverNode = graph.GetNode(player.CurrentVehicle as PuzzleElement);
                    if (driverNode.SourceElement is Bus bus) destinationSurfacePosition.y = bus.SurfaceHeight;

                    if (hintPlaybackService.HintTargetPositionValid(destinationSurfacePosition, hintPlaybackService.CurrentHint.positionIcon) == true)
                    {
                        inputs.Add(new MoveVehicleInput(player, graph, destinationNode, false));
                    }
                }
                else
                {
                    inputs.Add(new MoveVehicleInput(player, graph, destinationNode, false));
                }
            }
            return inputs;
        }

        /// <summary>
        /// Builds a box from one to two units along the move and tests it against each surface node
        /// found one unit out. For a vehicle at (0,0,0) facing (0,0,1), start is (0,0,1) and end is
        /// (0,0,2). The 0.9×1×0.9 box centred on start spans z 0.55 to 1.45, and encapsulating end
        /// stretches it to z 2.0, with x from -0.45 to 0.45 and y from -0.5 to 0.5.
        /// </summary>
        private bool IsObstructed(IVehicle vehicle, Node destination, bool forward)
        {
            // Check for blocking nodes in the way...
            Vector3 start = vehicle.Position;
            Vector3 end = vehicle.Position;
            if (forward == true)
            {
                start = start + vehicle.Forward;
                end = end + vehicle.Forward * 1f * 2f;
            }
            else
            {
                start = start - vehicle.Forward;
                end = end - vehicle.Forward * 1f * 2f;
            }

            List<Node> childNodes = new List<Node>();
            for (int i = 0; i < vehicle.ChildElements.Count; i++)
            {
                // The vehicle's child element nodes are passed to the blocking test alongside all
                // graph nodes.
                childNodes.Add(graph.GetNode(vehicle.ChildElements[i]));
            }
            // Get all nodes along the path of the movement. If any of these are blocking, we can't move there
            List<Node> destinationNodes = graph.GetNodesAtPosition<ISurface>(start, 1f, false);
            // If no surface node is found at start, the path counts as clear. The box is the same
            // on each pass; only the node tested varies.
            for (int i = 0; i < destinationNodes.Count; i++)
            {
                Bounds bounds = new Bounds(start, new Vector3(0.9f, 1f, 0.9f));
                bounds.Encapsulate(end);
                // Draws the swept box in blue for debugging, with 10f as its second argument.
                bounds.DrawInDebug(Color.blue, 10f);
                if (GraphHelper.TestIfLinkIsBlocked(bounds, destinationNodes[i], destination, graph.Nodes, childNodes) == true)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
