/*
 * Answers first-use questions from the last unlocked mission in the Dubai chapter: whether that
 * mission is part of the tutorial, and whether it is the first mission. Both answers query the
 * mission services on every read; the two button flags are fixed.
 */
using Fenralor.Utils.Services;

namespace Game
{
    public class FirstTimeUserService : IService
    {
        private readonly MissionSelectionService missionSelectService;
        private readonly MissionUnlockedService missionUnlockedService;

        public bool IsFirstTimeUser
        {
            get
            {
                var lastUnlockedMission = missionUnlockedService.GetLastUnlockedMissionForChapter(MissionChapter.Dubai);

                // Having no unlocked mission counts as not being a first-time user.
                if (lastUnlockedMission == null)
                    return false;

                return lastUnlockedMission.Specification.PartOfTutorial;
            }
        }

        public bool HasSeenCutscene
        {
            get
            {
                var lastUnlockedMission = missionUnlockedService.GetLastUnlockedMissionForChapter(MissionChapter.Dubai);

                // Unlike IsFirstTimeUser, a null last mission is passed straight to
                // IsFirstMission.
                return !missionSelectService.IsFirstMission(lastUnlockedMission);
            }
        }

        /// <summary>
        /// Both button flags return true regardless of mission state.
        /// </summary>
        public bool ShouldShowExitButton
        {
            get
            {
                return true;
            }
        }

        public bool ShouldShowReplayButton
        {
            get
            {
                return true;
            }
        }

        public FirstTimeUserService(MissionSelectionService missionSelectService, MissionUnlockedService missionUnlockedService )
        {
            this.missionSelectService = missionSelectService;
            this.missionUnlockedService = missionUnlockedService;
        }
    }
}
