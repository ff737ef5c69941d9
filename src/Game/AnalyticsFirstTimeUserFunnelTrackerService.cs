/*
 * Reports a one-way first-time-user funnel. Cutscene, input, checkpoint, mission and ad-timer
 * events are mapped to FTUE step names, and each step is sent only if its rank in FTUE_EVENTS is
 * above the highest rank already sent. That rank, a first-input flag and an ad-timer counter live
 * in the shared analytics DataPacket and are saved through LocalDataManager on every change, so
 * progress survives restarts. Level steps are chosen by the mission's position in
 * MissionDatabase.Missions, and the level start and win handlers skip replays using
 * MissionTrackerService.IsReplay. All sends go through SendFunnelEvent with forcePush set.
 */
using System.Linq;
using Fenralor.Utils;
using Fenralor.Utils.Cutscene;
using Fenralor.Utils.Data;
using Fenralor.Utils.Events;
using Fenralor.Utils.GameService;

namespace Game
{
    public class AnalyticsFirstTimeUserFunnelTrackerService : BaseAnalyticsTrackerService
    {

        /// <summary>
        /// Keys for this tracker's three persisted values inside the analytics DataPacket.
        /// </summary>
        private const string CURRENT_INDEX = "currentIndex";
        private const string FIRST_INPUT = "firstInput";
        private const string TIMER_SEND_COUNTER = "timerSendCounter";

        private LocalDataManager localDataManager;
        private DataPacket analyticsData;
        private Player player;
        private MissionDatabase missionDatabase;
        private MissionTrackerService missionTrackerService;
        private MissionSelectionService missionSelectionService;

        /// <summary>
        /// All handlers are subscribed here and none are removed in this class. adTimerService is
        /// hooked for its event and is not kept.
        /// </summary>
        public AnalyticsFirstTimeUserFunnelTrackerService(LocalDataManager localDataManager, DataPacket analyticsData,
            Player player, GameService gameService, GlobalEvents globalEvents, MissionDatabase missionDatabase, 
            MissionTrackerService missionTrackerService, MissionSelectionService missionSelectionService, AdTimerService adTimerService)
        {
            this.localDataManager = localDataManager;
            this.analyticsData = analyticsData;
            this.player = player;
            this.missionDatabase = missionDatabase;
            this.missionTrackerService = missionTrackerService;
            this.missionSelectionService = missionSelectionService;
            
            globalEvents.Subscribe<CutsceneStartEvent>(OnCutsceneStarted);
            globalEvents.Subscribe<CutsceneEndEvent>(OnCutsceneEnded);
            globalEvents.Subscribe<PerformCommandEvent>(OnPerformCommandEvent);
            globalEvents.Subscribe<CheckpointActivatedEvent>(OnCheckpointActivated);
            globalEvents.Subscribe<LevelStartAfterPurchaseEvent>(OnLevelStartAfterPurchaseEvent);
            globalEvents.Subscribe<LevelStartAfterAdEvent>(OnLevelStartAfterAdEvent);
            gameService.OnMissionStartedEvent += GameService_OnMissionStartedEvent;
            gameService.OnMissionWonEvent += GameService_OnMissionWonEvent;
            
            adTimerService.AdsAvailableEvent += OnAdsAvailableEvent;
            
        }
        
        /// <summary>
        /// Rank of the last entry that FTUE_EVENTS enumerates. On an empty map, LastOrDefault would
        /// give a default pair and so 0.
        /// </summary>
        private int LAST_FUNNEL_ID => AnalyticsEventNameConstants.FTUE_EVENTS.LastOrDefault().Value;

        /// <summary>
        /// Highest funnel rank already sent. It is -1 when nothing is stored, so even rank 1 passes
        /// the currentIndex &lt; index test. Setting it saves at once through UpdateIndex.
        /// </summary>
        private int currentIndex
        {
            get { return analyticsData.GetInt(CURRENT_INDEX, -1); }
            set { UpdateIndex(value); }
        }

        /// <summary>
        /// Persisted once-only flag for the first PerformCommandEvent. Each write saves the whole
        /// packet.
        /// </summary>
        private bool hasDoneFirstInteraction
        {
            get { return analyticsData.GetBool(FIRST_INPUT, false); }
            set
            {
                analyticsData.Set(FIRST_INPUT, value);
                localDataManager.Save(analyticsData);
            }
        }

        /// <summary>
        /// Counts handled ad-timer completions: 0, then 1, then 2, and it stays at 2. It is
        /// persisted like the rank.
        /// </summary>
        private int currentAmountTimerSendCounter
        {
            get { return analyticsData.GetInt(TIMER_SEND_COUNTER, 0); }
            set
            {
                analyticsData.Set(TIMER_SEND_COUNTER, value);
                localDataManager.Save(analyticsData);
            }
        }

        /// <summary>
        /// The first AdsAvailableEvent maps to the step at rank 22 and the second to the step at
        /// rank 23. Later calls match no case. The counter advances even when SendFunnelEvent drops
        /// the step because a higher rank was already sent, so it counts timer completions, not
        /// sends.
        /// </summary>
        private void OnAdsAvailableEvent(int adsAvailable, int timeWaited)
        {
            switch(currentAmountTimerSendCounter)
            {
                case 0:
                    SendFunnelEvent(AnalyticsEventNameConstants.FTUE_FIRST_TIMER_COMPLETED);
                    currentAmountTimerSendCounter = currentAmountTimerSendCounter + 1;
                    break;
                case 1:
                    SendFunnelEvent(AnalyticsEventNameConstants.FTUE_SECOND_TIMER_COMPLETED);
                    currentAmountTimerSendCounter = currentAmountTimerSendCounter + 1;
                    break;
            }
        }

        /// <summary>
        /// Purchase entry into the missions at positions 4 and 5 maps to the fifth and sixth level
        /// steps. Any other position sends nothing.
        /// </summary>
        private void OnLevelStartAfterPurchaseEvent(LevelStartAfterPurchaseEvent evt)
        {
            if (missionTrackerService.IsReplay)
            {
                return;
            }

            int currentMissionIndex = missionDatabase.Missions.IndexOf(missionSelectionService.CurrentMission);

            switch (currentMissionIndex)
            {
                case 4:
                    SendFunnelEvent(AnalyticsEventNameConstants.FTUE_FIFTH_LEVEL_STARTED_WITH_PURCHASE);
                    break;
                case 5:
                    SendFunnelEvent(AnalyticsEventNameConstants.FTUE_SIXTH_LEVEL_STARTED_WITH_PURCHASE);
                    break;
            }
        }
        /// <summary>
        /// Same mapping as the purchase handler, using the ad entry steps.
        /// </summary>
        private void OnLevelStartAfterAdEvent(LevelStartAfterAdEvent evt)
        {
            if (missionTrackerService.IsReplay)
            {
                return;
            }

            int currentMissionIndex = missionDatabase.Missions.IndexOf(missionSelectionService.CurrentMission);

            switch (currentMissionIndex)
            {
                case 4:
                    SendFunnelEvent(AnalyticsEventNameConstants.FTUE_FIFTH_LEVEL_STARTED_WITH_AD);
                    break;
                case 5:
                    SendFunnelEvent(AnalyticsEventNameConstants.FTUE_SIXTH_LEVEL_STARTED_WITH_AD);
                    break;
            }
        }

        /// <summary>
        /// Only checkpoints in the mission at position 0 count. The step comes from how many
        /// checkpoints the Player now holds, so a fourth or later checkpoint sends nothing. There
        /// is no replay check here, but once the first level is completed (rank 9), the rank test
        /// still blocks these steps.
        /// </summary>
        private void OnCheckpointActivated(CheckpointActivatedEvent evt)
        {
            int currentMissionIndex = missionDatabase.Missions.IndexOf(missionSelectionService.CurrentMission);
            
            if (currentMissionIndex != 0)
            {
                return;
            }
                
            if (this.player.Checkpoints.Count == 1)
            {
                SendFunnelEvent(AnalyticsEventNameConstants.FTUE_FIRST_LEVEL_CHECKPOINT_1);
            }
            if (this.player.Checkpoints.Count == 2)
            {
                SendFunnelEvent(AnalyticsEventNameConstants.FTUE_FIRST_LEVEL_CHECKPOINT_2);
            }
            if (this.player.Checkpoints.Count == 3)
            {
                SendFunnelEvent(AnalyticsEventNameConstants.FTUE_FIRST_LEVEL_CHECKPOINT_3);
            }
        }

        /// <summary>
        /// The flag is set even if SendFunnelEvent drops the step, so input after a restart never
        /// tries this step again.
        /// </summary>
        private void OnPerformCommandEvent(PerformCommandEvent evt)
        {
            if (!hasDoneFirstInteraction)
            {
                SendFunnelEvent(AnalyticsEventNameConstants.FTUE_FIRST_LEVEL_INTERACTION);
                hasDoneFirstInteraction = true;
            }
        }

        /// <summary>
        /// Cutscenes are recognised by a substring of the sequence's name, and a null Sequence is
        /// ignored. The two checks are independent, so a name that contains both markers sends both
        /// steps in rank order.
        /// </summary>
        private void OnCutsceneStarted(CutsceneStartEvent evt)
        {
            if (evt.Sequence != null)
            {
                if (evt.Sequence.name.Contains("CS_Intro_Game"))
                {
                    SendFunnelEvent(AnalyticsEventNameConstants.FTUE_INTRO_CUTSCENE_START);
                }
                if (evt.Sequence.name.Contains("CS_01_Dubai_C1"))
                {
                    SendFunnelEvent(AnalyticsEventNameConstants.FTUE_FIRST_LEVEL_CUTSCENE_START);
                }
            }
        }

        /// <summary>
        /// The end of the first-level cutscene sends the first level intro step (rank 4).
        /// </summary>
        private void OnCutsceneEnded(CutsceneEndEvent evt)
        {
            if (evt.Sequence != null)
            {
                if (evt.Sequence.name.Contains("CS_01_Dubai_C1"))
                {
                    SendFunnelEvent(AnalyticsEventNameConstants.FTUE_FIRST_LEVEL_INTRO);
                }
            }
        }

        /// <summary>
        /// The another-level step is checked before the replay return, so it fires on any mission
        /// start, retries and replays included, once the stored rank is exactly 23. Rank 24 is the
        /// highest, so after it no funnel step can pass the rank test.
        /// </summary>
        private void GameService_OnMissionStartedEvent(IMissionData missionData, bool isRetry)
        {
            int currentMissionIndex = missionDatabase.Missions.IndexOf(missionData);

            if(currentIndex == AnalyticsEventNameConstants.FTUE_EVENTS[(AnalyticsEventNameConstants.FTUE_SECOND_TIMER_COMPLETED)])
                SendFunnelEvent(AnalyticsEventNameConstants.FTUE_ANOTHER_LEVEL_PLAYED);

            if (missionTrackerService.IsReplay)
            {
                return;
            }
            
            // Only the first four mission positions have start steps here. The fifth and sixth are
            // reported by the ad and purchase entry handlers.
            switch (currentMissionIndex)
            {
                case 0:
                    SendFunnelEvent(AnalyticsEventNameConstants.FTUE_FIRST_LEVEL_START);
                    break;
                case 1:
                    SendFunnelEvent(AnalyticsEventNameConstants.FTUE_SECOND_LEVEL_START);
                    break;
                case 2:
                    SendFunnelEvent(AnalyticsEventNameConstants.FTUE_THIRD_LEVEL_START);
                    break;
                case 3:
                    SendFunnelEvent(AnalyticsEventNameConstants.FTUE_FOURTH_LEVEL_START);
                    break;
            }
        }

        /// <summary>
        /// Wins at mission positions 0 to 5 map to the six completion steps; replays are skipped.
        /// </summary>
        private void GameService_OnMissionWonEvent(IMissionData missionData)
        {
            if(missionTrackerService.IsReplay)
            {
                return;
            }

            int currentMissionIndex = missionDatabase.Missions.IndexOf(missionData);
            switch (currentMissionIndex)
            {
                case 0:
                    SendFunnelEvent(AnalyticsEventNameConstants.FTUE_FIRST_LEVEL_COMPLETED);
                    break;
                case 1:
                    SendFunnelEvent(AnalyticsEventNameConstants.FTUE_SECOND_LEVEL_COMPLETED);
                    break;
                case 2:
                    SendFunnelEvent(AnalyticsEventNameConstants.FTUE_THIRD_LEVEL_COMPLETED);
                    break;
                case 3:
                    SendFunnelEvent(AnalyticsEventNameConstants.FTUE_FOURTH_LEVEL_COMPLETED);
                    break;
                case 4:
                    SendFunnelEvent(AnalyticsEventNameConstants.FTUE_FIFTH_LEVEL_COMPLETED);
                    break;
                case 5:
                    SendFunnelEvent(AnalyticsEventNameConstants.FTUE_SIXTH_LEVEL_COMPLETED);
                    break;
            }
        }

        /// <summary>
        /// Names missing from FTUE_EVENTS are logged and dropped. Example: with 12 stored (third
        /// level start), FOURTH_LEVEL_START at rank 14 is sent with forcePush true and 14 is
        /// stored. A later THIRD_LEVEL_COMPLETED at rank 13 is then dropped.
        /// </summary>
        private void SendFunnelEvent(string eventName)
        {
            if (!AnalyticsEventNameConstants.FTUE_EVENTS.ContainsKey(eventName))
            {
                Logger.LogError($"[Analytics]", this, "No event found in the FTUE EVENTS dictionary with event name : " + eventName, null);
                return;
            }

            int index = AnalyticsEventNameConstants.FTUE_EVENTS[eventName];

            // Once the final step's rank is stored, nothing further is sent.
            if (currentIndex == LAST_FUNNEL_ID)
                return;
            
            if (currentIndex < index)
            {
                // The event is sent first, then the new rank is saved.
                SendEvent(eventName, true);
                currentIndex = index;
            }
        }

        /// <summary>
        /// Every rank change is written and saved straight away, with no batching.
        /// </summary>
        private void UpdateIndex(int newIndex)
        {
            analyticsData.Set(CURRENT_INDEX, newIndex);
            localDataManager.Save(analyticsData);
        }
    }
}
