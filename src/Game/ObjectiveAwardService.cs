/*
 * Awards finished objectives whenever the flow stack activates a state. Each mission's current
 * objectives are checked, and Award is called on any completed objective not yet marked awarded.
 * The flow layer is used only to subscribe and is not stored.
 */
using System.Collections.Generic;
using Fenralor.Utils.NodeCore;
using Fenralor.Utils.NodeRuntime;
using Fenralor.Utils.Objectives;
using Fenralor.Utils.Services;

namespace Game {
    public class ObjectiveAwardService : IService {
        private readonly MissionDatabase missionDatabase;
        private readonly MissionObjectiveService missionObjectiveService;

        public ObjectiveAwardService(FlowLayerService flowLayer, MissionDatabase missionDatabase,
            MissionObjectiveService missionObjectiveService) {
            this.missionDatabase = missionDatabase;
            this.missionObjectiveService = missionObjectiveService;

            flowLayer.Stack.Activator.OnStateActivated += OnStateActivated;
        }

        /// <summary>
        /// Runs on every state activation, regardless of layer or state, and scans all missions
        /// each time.
        /// </summary>
        private void OnStateActivated(ILayerActivator layerOfState, IState activatedState) {
            foreach (var missionData in missionDatabase.GetMissions()) {
                IObjectiveCollection collection = missionObjectiveService.GetCollection(missionData.MissionIdentifier);

                foreach (Objective objective in collection.CurrentObjectives) {
                    if (objective.Completed && !objective.Awarded) {
                        objective.Award();
                    }
                }
            }
        }
    }
}
