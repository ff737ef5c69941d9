/*
 * A node rule that holds when the current mission's specification asks for an app review prompt
 * and the rate-app service allows the popup; the serialized inverse flag negates that result.
 */
using Fenralor.Utils.NodeCore;
using UnityEngine;

namespace Game
{
    public class ShouldAskForReviewRule : Rule
    {
        [SerializeField] private bool inverse;

        private MissionDatabase.MissionData currentMission;
        private RateAppService rateAppService;

        public override string DisplayName
        {
            get { return "Should " + (!inverse ? string.Empty : "NOT") + " Ask Review"; }
        }

        public override bool Valid
        {
            get
            {
                var result = currentMission.Specification.AppReviewPrompt && rateAppService.CanShowRatePopup;

                return !inverse ? result : !result;
            }
        }

        /// <summary>
        /// Valid reads both stored references, so this must run before Valid is read.
        /// </summary>
        public void InjectDependencies(MissionSelectionService missionSelectionService, RateAppService rateAppService)
        {
            this.rateAppService = rateAppService;
            this.currentMission = missionSelectionService.CurrentMission as MissionDatabase.MissionData;
        }
    }
}
