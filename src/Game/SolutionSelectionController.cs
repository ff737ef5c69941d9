using System.Collections.Generic;
using Fenralor.Utils;
using Fenralor.Utils.Events;
using Fenralor.Utils.GameService;
using Fenralor.Utils.Objectives;

namespace Game
{
    /// <summary>
    /// The popup that offers a solution to play back: the solution of the area and mission being
    /// played for the first of its objectives that has one, chosen on the popup's channel
    /// (SolutionSelectEvent); Yes plays it, No goes back. With no solution only No is offered.
    /// </summary>
    public class SolutionSelectionController : PopupBase
    {
        public class SolutionUsedEvent : IEvent
        {
        }

        public class AdSolutionUsedEvent : IEvent
        {
        }

        private SolutionDatabase solutionDatabase;
        private MissionObjectiveService missionObjectiveService;
        private IMissionSelector missionSelector;
        private GlobalEvents globalEvents;

        public void InjectDependencies(SolutionDatabase solutionDatabase, MissionObjectiveService missionObjectiveService,
            IMissionSelector missionSelector, GlobalEvents globalEvents)
        {
            this.solutionDatabase = solutionDatabase;
            this.missionObjectiveService = missionObjectiveService;
            this.missionSelector = missionSelector;
            this.globalEvents = globalEvents;
        }

        protected void Start()
        {
            var mission = (MissionDatabase.MissionData) missionSelector.CurrentMission;
            foreach (Objective objective in missionObjectiveService.CurrentObjectives)
            {
                List<HintEntry> solution = solutionDatabase.GetSolutionFor(mission.Chapter, mission.MissionIdentifier, objective.TypeIdentifier);
                if (solution != null)
                {
                    communicationChannel.Invoke(new SolutionSelectEvent(objective.TypeIdentifier, solution));
                    return;
                }
            }
            yesButton.gameObject.SetActive(false);
        }

        protected override void OnYesButtonClicked()
        {
            localTransitionManagerService.StartOutroAnimations("POPUP", () =>
            {
                communicationChannel.Invoke(new YesEvent());
                globalEvents.Invoke(new SolutionUsedEvent());
            });
        }

        protected override void OnNoButtonClicked()
        {
            localTransitionManagerService.StartOutroAnimations("POPUP", () => communicationChannel.Invoke(new NoEvent()));
        }
    }
}
