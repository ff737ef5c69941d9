/*
 * Sends the general gameplay analytics events. These cover mission start, win and quit from
 * GameService; checkpoint, retry, death, level entry and solution use from GlobalEvents; and
 * secondary objectives, ad-timer completions and app ratings. Each handler builds a fresh
 * dictionary from the current mission, the Player's checkpoint count,
 * MissionTrackerService.IsReplay, MoveTrackerService.MovesTaken and GameService.TimePlayed, then
 * passes it to the base SendEvent without forcing a push. Unlike the funnel tracker it keeps no
 * state of its own, so an event is reported every time it happens. TrackScreenVisitedEvent is its
 * only public method besides the constructor, and SendScreenVisitedAction calls it.
 */
using System;
using System.Collections.Generic;
using Fenralor.Utils;
using Fenralor.Utils.GameService;
using Fenralor.Utils.Services;
using Fenralor.Utils.Services.Internal;
using Fenralor.Utils.Events;
using Fenralor.Utils.Objectives;
using UnityEngine;

namespace Game
{
    public class AnalyticsTrackerService : BaseAnalyticsTrackerService
    {
        private MissionTrackerService missionTrackerService;
        private GameService gameService;
        private Player player;
        private GlobalEvents globalEvents;
        private MissionSelectionService missionSelectionService;
        private MissionObjectiveService missionObjectiveService;
        private MoveTrackerService moveTrackerService;
        private HintPlaybackService hintPlaybackService;
        
        /// <summary>
        /// All subscriptions happen here. adTimerService and rateAppService are hooked for their
        /// events and are not kept.
        /// </summary>
        public AnalyticsTrackerService( Player player, GameService gameService, MissionTrackerService missionTrackerService,
            GlobalEvents globalEvents, MissionSelectionService missionSelectionService, MoveTrackerService moveTrackerService, HintPlaybackService hintPlaybackService,
            MissionObjectiveService missionObjectiveService, AdTimerService adTimerService, RateAppService rateAppService,
            GameInAppPurchaseService gameInAppPurchaseService )
        {
            this.player = player;
            this.missionTrackerService = missionTrackerService;
            this.gameService = gameService;
            this.globalEvents = globalEvents;
            this.missionSelectionService = missionSelectionService;
            this.moveTrackerService = moveTrackerService;
            this.hintPlaybackService = hintPlaybackService;
            this.missionObjectiveService = missionObjectiveService;
            
            this.gameService.OnMissionStartedEvent += OnMissionStartedEvent;
            this.gameService.OnMissionWonEvent += OnMissionWonEvent;
            this.gameService.OnMissionQuitEvent += OnMissionQuitEvent;
            
            this.missionObjectiveService.ObjectiveCompletedEvent += OnObjectiveCompletedEvent;

            this.globalEvents.Subscribe<CheckpointActivatedEvent>(OnCheckpointActivatedEvent);
            this.globalEvents.Subscribe<RetryEvent>(OnRetryEvent);

            this.globalEvents.Subscribe<TrailerButtonClickedEvent>(OnTrailerButtonClickedEvent);
            this.globalEvents.Subscribe<PlayerDiedEvent>(OnPlayerDiedEvent);
            this.globalEvents.Subscribe<LevelStartPaidEvent>(OnLevelStartPaidEvent);
            this.globalEvents.Subscribe<LevelStartAfterPurchaseEvent>(OnLevelStartAfterPurchaseEvent);
            this.globalEvents.Subscribe<LevelStartAfterAdEvent>(OnLevelStartAfterAdEvent);
            this.globalEvents.Subscribe<LevelStartForFreeEvent>(OnLevelStartForFreeEvent);

            this.globalEvents.Subscribe<SolutionSelectionController.SolutionUsedEvent>(OnSolutionUsedEvent);
            this.globalEvents.Subscribe<SolutionSelectionController.AdSolutionUsedEvent>(OnAdSolutionUsedEvent);

            adTimerService.AdsAvailableEvent += OnAdsAvailableEvent;
            rateAppService.AppRatedEvent += OnRateAppEvent;
            
        }

        /// <summary>
        /// Reports the given state name under the "screen" key, with no mission data.
        /// </summary>
        public void TrackScreenVisitedEvent(string stateName)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("screen", stateName);
            SendEvent(AnalyticsEventNameConstants.SCREEN_VISIT, data);
        }

        /// <summary>
        /// checkpointName joins the mission identifier and the current checkpoint count with " _ ",
        /// so "M01" with two checkpoints gives "M01 _ 2". Here objectiveName holds the hint's name,
        /// not an objective type.
        /// </summary>
        private void OnAdSolutionUsedEvent(SolutionSelectionController.AdSolutionUsedEvent evt)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("missionIdentifier", missionSelectionService.CurrentMission.MissionIdentifier);
            data.Add("checkpointName", missionSelectionService.CurrentMission.MissionIdentifier + " _ " + player.Checkpoints.Count);
            data.Add("objectiveName", hintPlaybackService.HintName);
            SendEvent(AnalyticsEventNameConstants.AD_SOLUTION_USED, data);
        }

        /// <summary>
        /// Same payload as the ad variant, sent under SOLUTION_USED.
        /// </summary>
        private void OnSolutionUsedEvent(SolutionSelectionController.SolutionUsedEvent evt)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("missionIdentifier", missionSelectionService.CurrentMission.MissionIdentifier);
            data.Add("checkpointName", missionSelectionService.CurrentMission.MissionIdentifier + " _ " + player.Checkpoints.Count);
            data.Add("objectiveName", hintPlaybackService.HintName);
            SendEvent(AnalyticsEventNameConstants.SOLUTION_USED, data);
        }

        private void OnNotificationPermissionGrantedEvent()
        {
            SendEvent(AnalyticsEventNameConstants.PLAYER_ACCEPTED_NOTIFICATIONS);
        }

        /// <summary>
        /// Only a completed review is reported; declining sends nothing.
        /// </summary>
        private void OnRateAppEvent(bool didReview)
        {
            if (!didReview)
            {
                return;
            }

            SendEvent(AnalyticsEventNameConstants.PLAYER_REVIEWED_THE_GAME);
        }

        /// <summary>
        /// Reports every ad-timer completion with its wait time. The adsAvailable count is not
        /// sent.
        /// </summary>
        private void OnAdsAvailableEvent(int adsAvailable, int timeWaited)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("time_waited", timeWaited);
            SendEvent(AnalyticsEventNameConstants.TIMER_COMPLETED, data);
        }


        /// <summary>
        /// The four level-entry events share OnLevelStart and differ only in event name.
        /// </summary>
        private void OnLevelStartPaidEvent(LevelStartPaidEvent evt)
        {
            OnLevelStart(AnalyticsEventNameConstants.LEVEL_START_PAID);
        }

        private void OnLevelStartAfterPurchaseEvent(LevelStartAfterPurchaseEvent evt)
        {
            OnLevelStart(AnalyticsEventNameConstants.LEVEL_START_AFTER_PURCHASE);
        }
        private void OnLevelStartAfterAdEvent(LevelStartAfterAdEvent evt)
        {
            OnLevelStart(AnalyticsEventNameConstants.LEVEL_START_AFTER_AD);
        }

        private void OnLevelStartForFreeEvent(LevelStartForFreeEvent evt)
        {
            OnLevelStart(AnalyticsEventNameConstants.LEVEL_START_FOR_FREE);
        }

        /// <summary>
        /// The mission is read from MissionSelectionService, not from the event, so CurrentMission
        /// must already be set when these events are raised.
        /// </summary>
        private void OnLevelStart(string eventName)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("missionIdentifier", missionSelectionService.CurrentMission.MissionIdentifier);
            data.Add("isReplay", missionTrackerService.IsReplay);
            SendEvent(eventName, data);
        }

        /// <summary>
        /// A death is reported as a checkpoint failure, with the same payload as checkpoint
        /// complete and retry.
        /// </summary>
        private void OnPlayerDiedEvent(PlayerDiedEvent evt)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("missionIdentifier", missionSelectionService.CurrentMission.MissionIdentifier);
            data.Add("checkpointName", missionSelectionService.CurrentMission.MissionIdentifier + " _ " + player.Checkpoints.Count);
            data.Add("isReplay", missionTrackerService.IsReplay);
            data.Add("MovesMade", moveTrackerService.MovesTaken);
            data.Add("timeTaken", gameService.TimePlayed);
            SendEvent(AnalyticsEventNameConstants.CHECKPOINT_FAIL, data);
        }
        
        private void OnTrailerButtonClickedEvent(TrailerButtonClickedEvent evt)
        {
            SendEvent(AnalyticsEventNameConstants.TRAILER_PRESSED);
        }

        /// <summary>
        /// Completion of the mission objective itself is left to LEVEL_COMPLETE. Every other
        /// objective is sent with its TypeIdentifier.
        /// </summary>
        private void OnObjectiveCompletedEvent(Objective obj)
        {
            if(obj is CompleteMissionObjective)
                return;
            
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("missionIdentifier", missionSelectionService.CurrentMission.MissionIdentifier);
            data.Add("objectiveName", obj.TypeIdentifier);
            SendEvent(AnalyticsEventNameConstants.SECONDARY_OBJECTIVE_COMPLETED, data);
        }

        /// <summary>
        /// Checkpoints.Count is read when the event is handled, so checkpointName shows the count
        /// the Player holds at that moment.
        /// </summary>
        private void OnCheckpointActivatedEvent(CheckpointActivatedEvent checkpointActivatedEvent)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("missionIdentifier", missionSelectionService.CurrentMission.MissionIdentifier);
            data.Add("checkpointName", missionSelectionService.CurrentMission.MissionIdentifier + " _ " + player.Checkpoints.Count);
            data.Add("isReplay", missionTrackerService.IsReplay);
            data.Add("MovesMade", moveTrackerService.MovesTaken);
            data.Add("timeTaken", gameService.TimePlayed);
            SendEvent(AnalyticsEventNameConstants.CHECKPOINT_COMPLETE, data);
        }

        /// <summary>
        /// The payload is built first and the event name is chosen after: SOLUTION_RETRY when
        /// HintPlaybackService.WillPlayHints is true, otherwise CHECKPOINT_RETRY.
        /// </summary>
        private void OnRetryEvent(RetryEvent retryEvent)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("missionIdentifier", missionSelectionService.CurrentMission.MissionIdentifier);
            data.Add("checkpointName", missionSelectionService.CurrentMission.MissionIdentifier + " _ " + player.Checkpoints.Count);
            data.Add("isReplay", missionTrackerService.IsReplay);
            data.Add("MovesMade", moveTrackerService.MovesTaken);
            data.Add("timeTaken", gameService.TimePlayed);

            if (hintPlaybackService.WillPlayHints)
            {
                SendEvent(AnalyticsEventNameConstants.SOLUTION_RETRY, data);
            }
            else
            {
                SendEvent(AnalyticsEventNameConstants.CHECKPOINT_RETRY, data);
            }
        }
        
        /// <summary>
        /// Mission starts flagged as retries send no LEVEL_START.
        /// </summary>
        private void OnMissionStartedEvent(IMissionData missionData, bool isRetry)
        {
            if (isRetry)
            {
                return;
            }
            
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("missionIdentifier", missionData.MissionIdentifier);
            data.Add("isReplay", missionTrackerService.IsReplay);
            
            SendEvent(AnalyticsEventNameConstants.LEVEL_START, data);
        }

        /// <summary>
        /// Quits flagged preLevelQuit send nothing. Other quits go out as CHECKPOINT_QUIT, using
        /// the mission passed with the event rather than the current selection.
        /// </summary>
        private void OnMissionQuitEvent(IMissionData missionData, bool preLevelQuit)
        {
            if (preLevelQuit)
            {
                return;
            }

            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("missionIdentifier", missionData.MissionIdentifier);
            data.Add("checkpointName", missionData.MissionIdentifier + " _ " + player.Checkpoints.Count);
            data.Add("isReplay", missionTrackerService.IsReplay);
            data.Add("MovesMade", moveTrackerService.MovesTaken);
            data.Add("timeTaken", gameService.TimePlayed);
            SendEvent(AnalyticsEventNameConstants.CHECKPOINT_QUIT, data);
        }

        /// <summary>
        /// Every win is sent, replays included, with isReplay recorded in the payload.
        /// </summary>
        private void OnMissionWonEvent(IMissionData missionData)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("missionIdentifier", missionData.MissionIdentifier);
            data.Add("isReplay", missionTrackerService.IsReplay);
            data.Add("timeTaken" , gameService.TimePlayed);
            
            SendEvent(AnalyticsEventNameConstants.LEVEL_COMPLETE, data);
        }
    }
}
