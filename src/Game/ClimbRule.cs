/*
 * Builds at most one climb input, holding the links from the player's node that lead about half a
 * unit up. Hint playback can block climbing, or narrow it to the single link whose target matches
 * the hint's player target. Evaluate does nothing, so GetInput does all the work. It returns a new
 * list on each call, which is empty when climbing is impossible.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game {
    public class ClimbRule : IPuzzleRule {
        private readonly Player player;
        private readonly LevelGraph graph;

        private readonly HintPlaybackService hintPlaybackService;

        public ClimbRule(Player player, LevelGraph graph) {
            this.player = player;
            this.graph = graph;
            this.hintPlaybackService = Fenralor.Utils.Services.GlobalServiceLocator.Instance.Get<HintPlaybackService>();
        }

        public void Evaluate() { }

        public List<IPuzzleInput> GetInput() {
            List<IPuzzleInput> inputs = new List<IPuzzleInput>();
           // While a hint for another command is playing, climbing is not offered, so only the
           // hinted action stays available.
           if(hintPlaybackService.PlaybackRunning && hintPlaybackService.CurrentHint != null && hintPlaybackService.CurrentHint.CommandType != CommandConstants.CLIMB_COMMAND)
                return inputs;

            PuzzleElement sourceElement = player.CurrentNode.SourceElement;
            // Standing on a swimmable element or riding a vehicle rules out climbing before any
            // link is examined.
            if (sourceElement is ISwimmable || player.CurrentVehicle != null) { //  can't climb in an Vehicle || water
                return inputs;
            }

            List<Link>  possibleLinks       = graph.GetLinksFrom(player.CurrentNode);
            List<Link>  interestingLinks    = new List<Link>();

            // In the hint branch there is no height or stairs check. The first link whose far node
            // matches the hint's player target becomes the only link of the input.
            if (hintPlaybackService.CanShowCurrentHint) {
                for(int i = 0; i < possibleLinks.Count; i++) {
                    HintEntry hint = hintPlaybackService.CurrentHint;
                    Vector3 position = possibleLinks[i].Other(player.CurrentNode).SurfacePosition;
                    if (hintPlaybackService.HintTargetPositionValid(position, hint.positionPlayerTarget)) {
                        interestingLinks.Add(possibleLinks[i]);
                        inputs.Add(new ClimbInput(player, interestingLinks));
                        return inputs;                  // early exit to prevent double input creation, which should only be caused by double links between the same nodes
                    }
                }
            } else {
                for (int i = 0; i < possibleLinks.Count; i++) {
                    Node    from    = player.CurrentNode;
                    Node    to      = possibleLinks[i].Other(from);

                    // A link is skipped when the stairs are at either end.
                    if (to.SourceElement is Stairs || from.SourceElement is Stairs) //  no need to climb stairs since we can traverse them
                        continue;

                    // The target must be 0.5 above the current surface, within 0.1. From y 1.0, a
                    // target at 1.45 gives |1.5-1.45| = 0.05 and is kept. A target at 1.6 gives
                    // 0.1 and is rejected, and a target at 0.5 (downward) gives 1.0 and is
                    // rejected.
                    if (Mathf.Abs(from.SurfacePosition.y + 0.5f - to.SurfacePosition.y) < 0.1f) { // calculate a lenient delta to prevent rounding errors and for better UX
                        interestingLinks.Add(possibleLinks[i]);
                    }
                }

                // All qualifying links share one ClimbInput instead of one input per link.
                if (interestingLinks.Count > 0) {
                    inputs.Add(new ClimbInput(player, interestingLinks));
                }
            }

            return inputs;
        }
    }
}
