/*
 * Offers a plank-drop move. Evaluate scans the four horizontal directions for a surface two units
 * away at the player's height, with nothing tall enough in between. GetInput turns each such gap
 * into a drop point one unit from the player. GetInput reads farNodes, which only Evaluate fills,
 * so Evaluate must run first. During hint playback the rule offers nothing unless the hint is a
 * drop-item command, and a showable hint limits the drop points to the hint's icon position.
 */
using Fenralor.Utils.Services;
using Swizzle;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class DropItemRule : IPuzzleRule
    {
        private readonly Player player;
        private readonly LevelGraph graph;
        private Vector3[] directions;
        private List<Node> farNodes;
        private readonly HintPlaybackService hintPlaybackService;

        public DropItemRule(Player player, LevelGraph graph)
        {
            this.player = player;
            this.graph = graph;
            hintPlaybackService = GlobalServiceLocator.Instance.Get<HintPlaybackService>();
        }

        public void Evaluate()
        {
            directions = new[] { Vector3.right, Vector3.left, Vector3.forward, Vector3.back };

            // Rebuilt on every Evaluate, so candidates never carry over from the player's previous
            // node.
            farNodes = new List<Node>();
            for (int i = 0; i < directions.Length; i++)
            {
                // Probes two units out, the cell beyond the adjacent one; when several surfaces
                // overlap there, the highest is taken.
                List<Node> nodes = graph.GetNodesAtPosition<ISurface>(player.CurrentNode.SurfacePosition + directions[i] * 2f, 1f, false);
                if (nodes.Count > 0)
                {
                    Node farNode = GraphHelper.GetHighestNode(nodes);
                    // The adjacent cell, one unit out, is checked for any puzzle object that could
                    // sit between the player and the far surface.
                    nodes = graph.GetNodesAtPosition<IPuzzleObjectProperty>(player.CurrentNode.SurfacePosition + directions[i], 1f, false);
                    Node nearObject = GraphHelper.GetHighestNode(nodes);

                    // Heights within 0.1 count as level. A near object passes if it is absent or
                    // more than 0.05 below the far surface: a far surface at 1.0 allows an object
                    // topped at 0.9 but not one at 0.97.
                    if (farNode != null && farNode.SourceElement is ISurface)
                    {
                        // If far node is the same height as us
                        if (Mathf.Abs(farNode.SurfacePosition.y - player.CurrentNode.SurfacePosition.y) < 0.1f)
                        {
                            // Check there is not a blocking object in the way
                            if (nearObject == null || nearObject.SurfacePosition.y < farNode.SurfacePosition.y - 0.05f)
                            {
                                if (!graph.IsObstructed(player.CurrentNode, farNode))
                                {
                                    farNodes.Add(farNode);
                                }
                            }
                        }
                    }
                }
            }
        }

        public List<IPuzzleInput> GetInput()
        {
            var inputs = new List<IPuzzleInput>();
            // While a hint plays for a different command, this rule returns no inputs.
            if (hintPlaybackService.PlaybackRunning == true && hintPlaybackService.CurrentHint != null && hintPlaybackService.CurrentHint.CommandType != CommandConstants.DROP_ITEM_COMMAND)
            {
                return inputs;
            }
            List<Vector3> positions = new List<Vector3>();
            if (player.CurrentVehicle != null)
            {
                return inputs;
            }
            if (player.Inventory.Has<Plank>() == true && farNodes.Count > 0)
            {
                for (int i = 0; i < farNodes.Count; i++)
                {
                    // The drop point is one unit from the player toward the far node. With both at
                    // height 1, a player at (3,1,5) and a far node at (5,1,5) give direction
                    // (1,0,0) and dropPos (4,1,5).
                    Vector3 travelDir = (farNodes[i].SurfacePosition.xoz() - player.CurrentNode.SurfacePosition.xoz()).normalized;
                    Vector3 dropPos = player.CurrentNode.SurfacePosition + travelDir;
                    if (hintPlaybackService.CanShowCurrentHint)
                    {
                        HintEntry entry = hintPlaybackService.CurrentHint;
                        if (hintPlaybackService.HintTargetPositionValid(dropPos, entry.positionIcon) == true)
                        {
                            positions.Add(dropPos);
                        }
                    }
                    else
                    {
                        positions.Add(dropPos);
                    }
                }
            }
            // A single input carries every accepted drop point; with no points, no input is made
            // at all.
            if (positions.Count > 0)
            {
                inputs.Add(new DropItemInput(player, player.Inventory.Get<Plank>(), positions));
            }

            return inputs;
        }
    }
}
