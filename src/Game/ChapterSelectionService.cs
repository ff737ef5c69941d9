namespace Game
{
    using System;
    using Fenralor.Utils.GameService;
    using Fenralor.Utils.Services;
    using Fenralor.Utils.Services.Internal;
    /// <summary>
    /// Mission selection service, listens for selections and if needed forces chapters.
    /// </summary>
    public class ChapterSelectionService : IService
    {
        /// <summary>
        /// The currently selected chapter.
        /// </summary>
        private MissionChapter chapter;

        /// <summary>
        /// The mission selection service.
        /// </summary>
        private MissionSelectionService missionSelectionService;

        /// <summary>
        /// The mission database.
        /// </summary>
        private MissionDatabase missionDatabase;

        /// <summary>
        /// Event for when the chapter has changed.
        /// </summary>
        public event Action<MissionChapter> OnChapterSelected = delegate { };

        #region properties
        /// <summary>
        /// Gets or sets the selected chapter.
        /// </summary>
        /// <value>
        /// The selected chapter.
        /// </value>
        public MissionChapter Chapter
        {
            get { return this.chapter; }
            // The setter goes through ChangeChapter, so assigning the current chapter raises no
            // event.
            set { this.ChangeChapter(value); }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ChapterSelectionService" /> class.
        /// </summary>
        /// <param name="missionSelectionService">The mission selection service.</param>
        /// <param name="missionDatabase">The mission database.</param>
        public ChapterSelectionService(MissionSelectionService missionSelectionService, MissionDatabase missionDatabase)
        {
            // Stays None until a known mission is selected or EnforceValidChapter is called.
            this.chapter = MissionChapter.None;
            this.missionDatabase = missionDatabase;
            this.missionSelectionService = missionSelectionService;
            // From here on, the chapter follows every mission selection the selection service
            // reports.
            this.missionSelectionService.OnMissionSelected += this.OnMissionSelected;
        }

        /// <summary>
        /// Forces a valid chapter to be selected.
        /// </summary>
        public void EnforceValidChapter()
        {
            // Dubai is only a fallback. A chapter that has already been chosen is never
            // overridden.
            if (this.chapter == MissionChapter.None)
                this.ChangeChapter(MissionChapter.Dubai);
        }

        /// <summary>
        /// On change of mission.
        /// </summary>
        /// <param name="previousMissionData">The previous mission data.</param>
        /// <param name="newMissionData">The new mission data.</param>
        void OnMissionSelected(IMissionData previousMissionData, IMissionData newMissionData)
        {
            // Missions the database does not know leave the current chapter unchanged.
            MissionDatabase.MissionData mission = this.missionDatabase.GetMission(newMissionData.MissionIdentifier);
            if(mission != null)
            {
                this.ChangeChapter(mission.Chapter);
            }
        }

        /// <summary>
        /// Changes the chapter selected and calls the callbacks.
        /// </summary>
        /// <param name="chapter">The chapter.</param>
        void ChangeChapter(MissionChapter chapter)
        {
            // Reselecting the same chapter is ignored, so listeners only hear real changes.
            if(this.chapter == chapter)
            {
                return;
            }

            // The field is set before the event, so handlers that read Chapter see the new value.
            this.chapter = chapter;
            this.OnChapterSelected(chapter);
        }
    }
}
