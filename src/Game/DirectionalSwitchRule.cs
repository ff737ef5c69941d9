/*
 * Offers left and right turn inputs for directional switches that the player stands in front of.
 * Evaluate caches the nearby switch nodes. GetInput first rules out blocking states. It then
 * either follows the active hint, returning one input for the hinted direction, or creates a Left
 * and Right pair for every switch within range, at the player's level and facing the player.
 */
using System.Collections.Generic;
using UnityEngine;
using Swizzle;

namespace Game {
    public class DirectionalSwitchRule : IPuzzleRule {
        private readonly Player player;
        private readonly LevelGraph graph;

        private readonly HintPlaybackService hintPlaybackService;
        private List<Node> nearbyNodes;

        public DirectionalSwitchRule(Player player, LevelGraph graph) {
            this.player = player;
            this.graph = graph;
            this.hintPlaybackService = Fenralor.Utils.Services.GlobalServiceLocator.Instance.Get<HintPlaybackService>();
        }

        public void Evaluate() {
            nearbyNodes = graph.GetNearby<IDirectionalSwitch>(player.CurrentNode, includeLevel: false, includeLinkless: false);
        }

        public List<IPuzzleInput> GetInput() {
            List<IPuzzleInput> inputs = new List<IPuzzleInput>();

            // A playing hint for any command other than a left or right switch blocks all switch
            // inputs.
            if (hintPlaybackService.PlaybackRunning && hintPlaybackService.CurrentHint != null && hintPlaybackService.CurrentHint.CommandType != CommandConstants.SWITCH_LEFT_COMMAND 
                && hintPlaybackService.CurrentHint.CommandType != CommandConstants.SWITCH_RIGHT_COMMAND)
                return inputs;

            // Swimming, carrying a plank or riding a vehicle also yields no switch inputs.
            if(player.CurrentNode.SourceElement is ISwimmable || player.Inventory.Has<Plank>() || player.CurrentVehicle != null) {
                return inputs;
            }

            for (int i = 0; i < nearbyNodes.Count; i++) {
                Node    switchObject    = nearbyNodes[i];
                // This is the horizontal direction from the player to the switch. Only the
                // non-hint branch uses it.
                Vector3 direction       = (switchObject.Position - player.CurrentNode.SurfacePosition).xoz().normalized;
                IDirectionalSwitch sw   = switchObject.SourceElement as IDirectionalSwitch;

                // The hint branch ignores distance and facing. It returns as soon as one switch
                // matches the hinted position and direction.
                if (hintPlaybackService.CanShowCurrentHint) {
                    HintEntry hint = hintPlaybackService.CurrentHint;
                    if (hintPlaybackService.CurrentHint.CommandType == CommandConstants.SWITCH_LEFT_COMMAND && hintPlaybackService.HintTargetPositionValid(switchObject.SurfacePosition, hint.positionOfInteractable)) {
                        inputs.Add(new DirectionalSwitchInput(player, graph, switchObject, DirectionCommand.Left));
                        return inputs; // early exit to prevent double input creation, which should only be caused by double links between the same nodes 
                    } else if(hintPlaybackService.CurrentHint.CommandType == CommandConstants.SWITCH_RIGHT_COMMAND && hintPlaybackService.HintTargetPositionValid(switchObject.SurfacePosition, hint.positionOfInteractable)){
                        inputs.Add(new DirectionalSwitchInput(player, graph, switchObject, DirectionCommand.Right));
                        return inputs; // early exit to prevent double input creation, which should only be caused by double links between the same nodes
                    }
                }else if ((switchObject.Position - player.CurrentNode.SurfacePosition).sqrMagnitude < DistanceConstants.SQR_HALF_DISTANCE && Mathf.Abs(switchObject.Position.y - player.CurrentNode.SurfacePosition.y) < 0.2f && Vector3.Dot(direction, sw.Forward) < -0.6f) {
                    // Both turn directions are offered for the same switch.
                    inputs.Add(new DirectionalSwitchInput(player, graph, switchObject, DirectionCommand.Left));
                    inputs.Add(new DirectionalSwitchInput(player, graph, switchObject, DirectionCommand.Right));
                }
            }
            return inputs;
        }
    }
}
