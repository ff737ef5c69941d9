/*
 * Offers switch operations. Evaluate caches the nearby nodes holding an IManipulableSwitch, and
 * GetInput turns those that are within reach, raised above the player and facing them into
 * SwitchInput entries. A hint for another command suppresses everything, and a showable hint
 * returns only the first switch at the hint's interactable position. Evaluate must run before
 * GetInput.
 */
using UnityEngine;
using System.Collections.Generic;
using Swizzle;
using Fenralor.Utils.Services;

namespace Game
{
    public class SwitchRule : IPuzzleRule
    {
        private readonly Player player;

        private readonly LevelGraph graph;

        private readonly HintPlaybackService hintPlaybackService;


        private List<Node> nearbyNodes;


        public SwitchRule(Player player, LevelGraph graph)
        {
            this.player = player;
            this.graph = graph;
            this.hintPlaybackService = GlobalServiceLocator.Instance.Get<HintPlaybackService>();
        }


        public void Evaluate()
        {
            nearbyNodes = graph.GetNearby<IManipulableSwitch>(player.CurrentNode, includeNodesBelow: false);
        }


        public List<IPuzzleInput> GetInput()
        {
            List<IPuzzleInput> inputs = new List<IPuzzleInput>();

            if (hintPlaybackService.PlaybackRunning && hintPlaybackService.CurrentHint != null && hintPlaybackService.CurrentHint.CommandType != CommandConstants.SWITCH_COMMAND)
            {
                return inputs;
            }

            // Swimming, carrying a plank or being in a vehicle disables switches.
            if (player.CurrentNode.SourceElement is ISwimmable || player.Inventory.Has<Plank>() || player.CurrentVehicle != null) return inputs;

            for (int idx = 0; idx < nearbyNodes.Count; idx++)
            {
                var otherNode = nearbyNodes[idx];
                // Computed for every node but used only by the facing test in the non-hint branch.
                var dir = (otherNode.Position - player.CurrentNode.SurfacePosition).xoz().normalized;
                var manipulableSwitch = otherNode.SourceElement as IManipulableSwitch;

                if (hintPlaybackService.CanShowCurrentHint)
                {
                    var hint = hintPlaybackService.CurrentHint;
                    if (hintPlaybackService.HintTargetPositionValid(otherNode.SurfacePosition, hint.positionOfInteractable))
                    {
                        inputs.Add(new SwitchInput(player, graph, otherNode));
                        return inputs;
                    }
                }
                else
                {
                    // Three conditions must hold. The squared distance must be below
                    // SQR_HALF_DISTANCE, and the switch must be more than 0.1 above the player's
                    // surface. The dot product of dir with the switch's Forward must be under
                    // -0.6, an angle wider than about 127 degrees, so Forward points roughly back
                    // toward the player.
                    if (Vector3.SqrMagnitude(otherNode.Position - player.CurrentNode.SurfacePosition) < DistanceConstants.SQR_HALF_DISTANCE
                        && otherNode.Position.y > player.CurrentNode.SurfacePosition.y + 0.1f
                        && Vector3.Dot(dir, manipulableSwitch.Forward) < -0.6f)
                    {
                        inputs.Add(new SwitchInput(player, graph, otherNode));
                    }
                }
            }

            return inputs;
        }

    }
}
