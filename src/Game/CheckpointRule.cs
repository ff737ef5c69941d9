/*
 * Records a checkpoint or entrance once the player stands on it, and reports it. Evaluate rebuilds
 * the candidate list from the level graph. GetInput then scans that list for nodes the player does
 * not yet hold. For a match it marks the element used, stores it on the player and disables
 * visited areas. It then asks the validation service to re-evaluate this rule and raises
 * checkpoint and UI audio events. GetInput returns the shared empty list, so the rule acts only
 * through these side effects. Evaluate must run first, because checkpoints stays null until then.
 */
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using System.Collections.Generic;
using UnityEngine;
using Fenralor.Utils;

namespace Game {
    public class CheckpointRule : IPuzzleRule {
        private List<Node>                                 checkpoints;
        
        private readonly List<IPuzzleInput>                inputDummy = new List<IPuzzleInput>();
        private readonly GlobalEvents                      globalEvents;
        private readonly LevelGraph                        graph;
        private readonly Player                            player;
        private readonly ValidateInputService              validateInputService;

        public CheckpointRule(Player player, LevelGraph graph) {
            this.player          = player;
            this.graph           = graph;
            this.globalEvents    = GlobalServiceLocator.Instance.Get<GlobalEvents>();
            validateInputService = GlobalServiceLocator.Instance.Get<ValidateInputService>();
        }

        public void Evaluate() {
            checkpoints = graph.GetNodes<Checkpoint>();
            // Entrances are appended after checkpoints, so both kinds go through the same position
            // test in GetInput.
            checkpoints.AddRange(graph.GetNodes<Entrance>());
        }

        public List<IPuzzleInput> GetInput() {
            for(int i = 0; i < checkpoints.Count; i++) {
                Node nextCheckpoint = checkpoints[i];

                if (player.HasCheckpoint(nextCheckpoint))
                    continue;

                // Only x and z are compared because xoz drops the height. A squared distance under
                // 0.01 means closer than 0.1 units horizontally: offsets of 0.05 and 0.05 give
                // 0.005 and match, at any height difference.
                if (Vector3.SqrMagnitude(nextCheckpoint.SurfacePosition.xoz() - player.CurrentNode.SurfacePosition.xoz()) < 0.01f) {
                    Checkpoint element = (Checkpoint)nextCheckpoint.SourceElement;
                    element.MarkUsed();
                    player.AddCheckpoint(nextCheckpoint);
                    Checkpoint.DisableVisitedAreas(graph, nextCheckpoint);

                    // This runs after the player, element and graph have been updated, so the
                    // re-evaluation works on the state that already includes this checkpoint.
                    validateInputService.ReevaluateInput(this);

                    globalEvents.Invoke(new CheckpointActivatedEvent(nextCheckpoint));
                    globalEvents.Invoke(new Fenralor.Utils.UIAudioEvent("REACHED_CHECKPOINT"));
                }
            }
            return inputDummy;
        }
    }
}
