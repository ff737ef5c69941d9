/*
 * Drives the screen shown after a mission ends. InjectDependencies does all the setup: it stores
 * the services, starts the capture service's last-result rendering on the level camera, raises a
 * victory event, fills the chapter and area labels, moves the mission selection to the next
 * mission and builds one tile per current objective. When the intro animation ends, OnIntroDone
 * wires the buttons and starts ShowObjectives. ShowObjectives reveals each objective that was not
 * yet awarded and, for completed ones, flies a data icon to the counter. Each button plays the
 * outro animation before it raises its event.
 */
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Fenralor.Utils;
using Fenralor.Utils.Animations;
using Fenralor.Utils.Audio;
using Fenralor.Utils.ButtonComponents;
using Fenralor.Utils.Events;
using Fenralor.Utils.Objectives;
using static Fenralor.Utils.Animations.Easing;

namespace Game
{
    public class ResultScreenController : MonoBehaviour
    {
        [Header("Default")]
        [SerializeField] Localize locationLocalizer;
        [SerializeField] Text areaNameText;
        [SerializeField] Text dataCollectedText;
        [SerializeField] float timeBetweenObjectives = 0.2f;
        [SerializeField] float dataIconTravelTime = 0.8f;
        [SerializeField] float delayBeforeIconTraveling = 0.65f;
        [SerializeField] RectTransform dataIconTransform;
        [SerializeField] GameObject dataIconPrefab;

        [Header("Objectives")]
        [SerializeField] RectTransform objectiveRoot;
        /// <summary>
        /// Holds only the objectives that were not awarded when the screen opened. Tiles for
        /// awarded objectives are marked complete at once and are never animated.
        /// </summary>
        Dictionary<Objective, ObjectiveTileWithText> objectivesToAward = new Dictionary<Objective, ObjectiveTileWithText>();
        
        [Header("Buttons")]
        [SerializeField] InteractiveButtonComponent next;
        [SerializeField] InteractiveButtonComponent retry;
        [SerializeField] InteractiveButtonComponent quit;

        [Header("Animators")]
        [SerializeField] Animator[] animators;
        MissionUnlockedService missionUnlockedService;
        IEventDispatcher communicationChannel;
        GlobalEvents globalEvents;
        ReplayService replayService;
        Player player;
        LocalTransitionManagerService localTransitionManager;
        IEnumerable<Objective> objectives;
        ObjectiveDescriptionTable objectiveDescriptionTable;
        MissionChapter finishedChapter;
        MissionDatabase.MissionData missionData;
        MissionSelectionService missionSelectionService;
        /// <summary>
        /// Both flags are read once during injection; OnIntroDone uses them to either wire or hide
        /// the quit and retry buttons.
        /// </summary>
        bool shouldShowExitButton;
        bool shouldShowReplayButton;
        ScreenCaptureService screenCaptureService;
        LevelCameraService levelCameraService;
        /// <summary>
        /// Makes sure the transmission animators are triggered only once, on the first objective
        /// that is newly completed during the reveal.
        /// </summary>
        bool showTransmissionVisualization;
        /// <summary>
        /// Result of SetNextMission. It decides whether Next raises NextEvent or goes to chapter
        /// select.
        /// </summary>
        bool hasNextMission;
        /// <summary>
        /// Animator parameter hash, computed once and shared by every instance.
        /// </summary>
        static int ACTIVATE_HASH = Animator.StringToHash("activate");

        public void InjectDependencies(CharacterDescriptionTable descriptions, MissionSelectionService missionSelectionService, MissionDatabase missionDatabase, MissionObjectiveService missionObjectiveService, ObjectiveDescriptionTable objectiveDescriptionTable, FirstTimeUserService firstTimeUserService, IEventDispatcher communicationChannel, GlobalEvents globalEvents, ReplayService replayService, MissionUnlockedService missionUnlockedService, Player player, LocalTransitionManagerService localTransitionManager, ScreenCaptureService screenCaptureService, LevelCameraService levelCameraService)
        {
            this.missionSelectionService = missionSelectionService;
            this.communicationChannel = communicationChannel;
            this.globalEvents = globalEvents;
            this.replayService = replayService;
            this.missionUnlockedService = missionUnlockedService;
            this.player = player;
            this.localTransitionManager = localTransitionManager;
            this.objectiveDescriptionTable = objectiveDescriptionTable;
            this.screenCaptureService = screenCaptureService;
            this.levelCameraService = levelCameraService;

            objectives = missionObjectiveService.CurrentObjectives;
            // Paired with StopRenderWithLastResult in OnDestroy.
            screenCaptureService.StartRenderWithLastResult(levelCameraService.Camera);
            shouldShowExitButton = firstTimeUserService.ShouldShowExitButton;
            shouldShowReplayButton = firstTimeUserService.ShouldShowReplayButton;

            globalEvents.Invoke(new VictoryEvent());

            MissionDatabase.MissionData currentMission = missionDatabase.GetMission(missionSelectionService.CurrentMission.MissionIdentifier);
            locationLocalizer.SetTerm(descriptions.GetCharacterDescription(currentMission.Chapter).ChapterKey);

            // The finished mission is captured before SetNextMission changes the selection. This
            // lets Retry restore it and keeps the data counter on the finished chapter.
            missionData = missionSelectionService.CurrentMission as MissionDatabase.MissionData;
            finishedChapter = missionData.Chapter;

            UIInformationHelper.SetAreaName(missionDatabase, currentMission, areaNameText);

            // Moves the selection forward. A false result switches the Next button to chapter
            // select.
            hasNextMission = missionSelectionService.SetNextMission();

            SetDataCollectedText(finishedChapter);
            PopulateObjectives();
            // Buttons are wired only in OnIntroDone, so they do nothing during the intro.
            localTransitionManager.StartIntroAnimations("RESULT_SCREEN", OnIntroDone);

            globalEvents.Invoke(new UIAudioEvent("RESULTS_SHOW"));
        }

        void OnDestroy()
        {
            screenCaptureService.StopRenderWithLastResult(levelCameraService.Camera, true);
            // Stops ShowObjectives and any HandleDataTraverse still running, so they no longer
            // touch this screen after it is destroyed.
            StopAllCoroutines();
        }

        void OnIntroDone()
        {
            showTransmissionVisualization = false;

            if (shouldShowExitButton)
            {
                quit.SubscribeToSubmit(OnQuit);
            }
            else
            {
                quit.gameObject.SetActive(false);
            }

            if(shouldShowReplayButton)
            {
                retry.SubscribeToSubmit(OnRetry);
            }
            else
            {
                retry.gameObject.SetActive(false);
            }

            if (hasNextMission)
            {
                next.SubscribeToSubmit(OnNext);
            }
            else
            {
                next.SubscribeToSubmit(OnNextToChapterSelect);
            }

            StartCoroutine(ShowObjectives());
        }

        void PopulateObjectives()
        {
            foreach (Objective objective in objectives)
            {
                GameObject tilePrefab = objectiveDescriptionTable.GetIconWithTextPrefab(objective);
                GameObject obj = Instantiate(tilePrefab, objectiveRoot);
                obj.transform.Reset();
                var tile = obj.GetComponent<ObjectiveTileWithText>();

                tile.OverrideChapter(finishedChapter);

                // Move-limit tiles get two text parameters: the moves used, which is CurrentValue
                // minus one rounded to an integer (a CurrentValue of 13 shows "12"), and the moves
                // allowed.
                if(objective is UseLessMovesObjective)
                {
                    UseLessMovesObjective useLessMovesObjective = objective as UseLessMovesObjective;
                    tile.PassParameter("NUMBER OF MOVES USED", Mathf.RoundToInt(useLessMovesObjective.CurrentValue - 1).ToString());
                    tile.PassParameter("NUMBER OF MOVES", useLessMovesObjective.TotalStepsAllowed.ToString());
                }

                // Awarded objectives show as completed right away; every other objective is queued
                // for the animated reveal.
                if (objective.Awarded)
                {
                    tile.SetCompleted(objective.Awarded);
                }
                else
                {
                    objectivesToAward.Add(objective, tile);
                }
            }
        }

        IEnumerator ShowObjectives()
        {
            foreach (var kvp in objectivesToAward)
            {
                Objective objective = kvp.Key;
                ObjectiveTileWithText objectiveTile = kvp.Value;

                // A queued tile is marked completed or failed before the pauses. With the default
                // settings, each objective takes 1 + 0.65 + 0.2 = 1.85 seconds of real time.
                if (objective.Completed)
                {
                    objectiveTile.SetCompleted(objective.Awarded);
                }
                else
                {
                    objectiveTile.SetFailed();
                }

                // Realtime waits keep the sequence running even when Time.timeScale is 0.
                yield return new WaitForSecondsRealtime(1.0f);
                globalEvents.Invoke(new UIAudioEvent(objective.Completed ? "RESULTS_OBJECTIVE_SUCCESS" : "HUD_OBJECTIVE_FAIL"));
                yield return new WaitForSecondsRealtime(delayBeforeIconTraveling);

                // Only objectives that are both completed and not yet awarded trigger the icon
                // flight and the award.
                if (objective.Awarded == false)
                {
                    if (objective.Completed)
                    {
                        // The flight runs as a separate coroutine, so the next objective's reveal
                        // overlaps it.
                        StartCoroutine(HandleDataTraverse(objective, objectiveTile.IconTransform, dataIconTransform));

                        objective.Award();

                        if(showTransmissionVisualization == false)
                        {
                            showTransmissionVisualization = true;
                            ShowTransmissionVisualizationAnimations();
                        }
                    }
                }

                yield return new WaitForSecondsRealtime(timeBetweenObjectives);
            }
        }

        IEnumerator HandleDataTraverse(Objective objective, RectTransform fromPosition, RectTransform toPosition)
        {
            // The loop runs while the timer converts to true, and EaseOutQuart of the timer's
            // progress sets the icon's place between the two positions.
            var animationTimer = new Timer(dataIconTravelTime, true);
            var icon = Instantiate(dataIconPrefab, fromPosition.position, Quaternion.identity, dataIconTransform);
            var iconRectTransform = icon.transform as RectTransform;
            icon.transform.Reset();
            globalEvents.Invoke(new UIAudioEvent("RESULTS_DATA_MOVE_START"));

            while (animationTimer)
            {
                // Both endpoints are read again each frame, so the path follows the two transforms
                // if they move.
                iconRectTransform.position = Vector3.Lerp(fromPosition.position, toPosition.position, EaseOutQuart(0, 1, animationTimer.progress));
                yield return null;
            }

            globalEvents.Invoke(new UIAudioEvent("RESULTS_DATA_MOVE_END"));
            Destroy(icon);
            objective.Award();
            // The counter is refreshed only when an icon lands, so the count goes up as each icon
            // arrives.
            SetDataCollectedText(finishedChapter);
        }

        void ShowTransmissionVisualizationAnimations()
        {
            for (int i = 0; i < animators.Length; i++)
            {
                animators[i].SetTrigger(ACTIVATE_HASH);
            }
        }

        void OnQuit()
        {
            globalEvents.Invoke(new UIAudioEvent("RESULTS_HIDE"));
            // QuitEvent is raised only after the outro has finished.
            localTransitionManager.StartOutroAnimations("RESULT_SCREEN", () => communicationChannel.Invoke(new QuitEvent()));
        }

        void OnRetry()
        {
            // Puts the finished mission back as current, because SetNextMission during injection
            // moved the selection on.
            missionSelectionService.SetCurrentMission(missionData);
            globalEvents.Invoke(new UIAudioEvent("RESULTS_HIDE"));
            localTransitionManager.StartOutroAnimations("RESULT_SCREEN", () =>
            {
                player.ResetCheckpoint();
                replayService.Replay();
            });
        }

        void OnNext()
        {
            globalEvents.Invoke(new UIAudioEvent("RESULTS_HIDE"));
            localTransitionManager.StartOutroAnimations("RESULT_SCREEN", () => communicationChannel.Invoke(new NextEvent()));
        }

        void OnNextToChapterSelect()
        {
            globalEvents.Invoke(new UIAudioEvent("RESULTS_HIDE"));
            // GoToChapterSelectEvent is raised before QuitEvent on the same channel.
            localTransitionManager.StartOutroAnimations("RESULT_SCREEN", () => { communicationChannel.Invoke(new GoToChapterSelectEvent());  communicationChannel.Invoke(new QuitEvent()); });
        }

        void SetDataCollectedText(MissionChapter chapter)
        {
            var progression = missionUnlockedService.GetObjectiveProgression(chapter);
            // Shown as completed over total, for example "7/12".
            dataCollectedText.text = progression.completedObjectives + "/" + progression.totalObjectives;
        }
    }
}
