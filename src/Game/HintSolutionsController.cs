/*
 * Runs the hint button that starts or stops solution playback. The button's label and submit
 * handler follow HintPlaybackService's playback state: with no solution playing, a submit pushes a
 * selection popup, and while one plays it pushes a quit confirmation. Each popup is a state
 * machine pushed onto the flow layer stack, and its event dispatcher is kept in popupChannel so
 * the Yes and No handlers can unsubscribe themselves. The controller's canvas is hidden while a
 * popup is open and restored by whichever answer handler runs.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using I2.Loc;

using Fenralor.Utils.ButtonComponents;

using Fenralor.Utils;
using Fenralor.Utils.Injection;
using Fenralor.Utils.Events;
using Fenralor.Utils.NodeCore;
using Fenralor.Utils.NodeRuntime;
using Fenralor.Utils.Services;

namespace Game
{
    public class HintSolutionsController : MonoBehaviour
    {
        [SerializeField]
        private InteractiveButtonComponent hintButton;
        [SerializeField]
        private CanvasGroup canvasGroup;
        [SerializeField]
        private Localize localizedDescription;
        [SerializeField]
        private string startSolutionString;
        [SerializeField]
        private string stopSolutionString;
        [SerializeField]
        [GUIDResource(typeof(StateMachineData))]
        private string stateMachineToPush;
        [SerializeField]
        [GUIDResource(typeof(StateMachineData))]
        private string quitConfirmStateMachine;

        private FlowLayerService flowLayerService;
        private HintPlaybackService playbackService;
        private ReplayService replayService;
        private Player player;
        
        private string solutionName;
        /// <summary>
        /// Set by SelectSolution and read by OnStartSolution; it keeps its last value between
        /// popups.
        /// </summary>
        private List<HintEntry> solution;
        /// <summary>
        /// Dispatcher of the most recently pushed popup; each spawn replaces it.
        /// </summary>
        private IEventDispatcher popupChannel;
        private bool started;

        public void InjectDependencies(FlowLayerService flowLayerService, HintPlaybackService playbackService,
        ReplayService replayService, Player player)
        {
            this.flowLayerService = flowLayerService;
            this.playbackService = playbackService;
            this.player = player;
                
            this.replayService = replayService;
        }

        // Use this for initialization
        private void Start()
        {
            // Syncs the button to the current playback state before listening, since a change made
            // before Start is not redelivered.
            ConfigureHintButton(playbackService.PlaybackRunning);
            playbackService.OnHintPlaybackChanged += ConfigureHintButton;
            started = true;
        }

        private void OnEnable()
        {
            // Start handles the first enable; later enables restore the subscription removed in
            // OnDisable.
            if (!started)
                return;
            ConfigureHintButton(playbackService.PlaybackRunning);
            playbackService.OnHintPlaybackChanged += ConfigureHintButton;
        }

        private void OnDisable()
        {
            // Removed so a disabled controller does not rebind the button; OnEnable adds it back.
            playbackService.OnHintPlaybackChanged -= ConfigureHintButton;
        }

        protected void Update()
        {
            // When nothing in the EventSystem is selected, focus goes back to the hint button so
            // keyboard or pad navigation has a target again.
            var currentButton = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
            if (currentButton == null && hintButton != null)
                hintButton.RefocusOnDefault();
        }

        private void ConfigureHintButton(bool solutionPlaying)
        {
            if (solutionPlaying)
            {
                localizedDescription.SetTerm(stopSolutionString);
            }
            else
            {
                localizedDescription.SetTerm(startSolutionString);
            }

            // Both handlers are removed before one is added, so however often this runs the button
            // keeps a single submit handler that matches the playback state.
            hintButton.UnsubscribeToSubmit(SpawnSolutionQuitPopup);
            hintButton.UnsubscribeToSubmit(SpawnSolutionSelectPopup);

            if (solutionPlaying)
            {
                hintButton.SubscribeToSubmit(SpawnSolutionQuitPopup);
            }
            else
            {
                hintButton.SubscribeToSubmit(SpawnSolutionSelectPopup);
            }
        }

        private void SpawnSolutionSelectPopup()
        {
            // The popup is pushed as a state machine, and its layer's injector supplies the
            // dispatcher on which the popup raises SolutionSelectEvent, YesEvent and NoEvent.
            var layerActivator = flowLayerService.Stack.Activator.PushStateMachine(
                stateMachineToPush.Load<StateMachineData>(), false, true) as LayerActivator;
            var injector = layerActivator.InterfaceInjector.GetModule<IDependencyInjector>();

            popupChannel = injector.GetInjectable<IEventDispatcher>();
            popupChannel.Subscribe<SolutionSelectEvent>(SelectSolution);
            popupChannel.Subscribe<YesEvent>(OnStartSolution);
            popupChannel.Subscribe<NoEvent>(OnQuitSolution);

            // The canvas stays hidden until OnStartSolution or OnQuitSolution runs.
            DisableCanvasInteraction();
        }

        private void SpawnSolutionQuitPopup()
        {
            var layerActivator = flowLayerService.Stack.Activator.PushStateMachine(
                quitConfirmStateMachine.Load<StateMachineData>(), false, true) as LayerActivator;
            var injector = layerActivator.InterfaceInjector.GetModule<IDependencyInjector>();

            popupChannel = injector.GetInjectable<IEventDispatcher>();
            popupChannel.Subscribe<YesEvent>(OnStopSolution);
            popupChannel.Subscribe<NoEvent>(OnCancel);

            // Hidden until OnStopSolution or OnCancel runs.
            DisableCanvasInteraction();
        }
        
        private void SelectSolution(SolutionSelectEvent evt)
        {
            // Only records the choice; playback waits for the popup's YesEvent.
            solutionName = evt.Name;
            solution = evt.Solution;
        }

        private void OnCancel(NoEvent evt)
        {
            popupChannel.Unsubscribe<YesEvent>(OnStopSolution);
            popupChannel.Unsubscribe<NoEvent>(OnCancel);

            EnableCanvasInteraction();
        }

        private void OnQuitSolution(NoEvent evt)
        {
            popupChannel.Unsubscribe<NoEvent>(OnQuitSolution);
            popupChannel.Unsubscribe<YesEvent>(OnStartSolution);
            popupChannel.Unsubscribe<SolutionSelectEvent>(SelectSolution);

            EnableCanvasInteraction();
        }

        private void OnStartSolution(YesEvent obj)
        {
            popupChannel.Unsubscribe<NoEvent>(OnQuitSolution);
            popupChannel.Unsubscribe<YesEvent>(OnStartSolution);
            popupChannel.Unsubscribe<SolutionSelectEvent>(SelectSolution);
            
            // The checkpoint is reset, then the chosen solution is scheduled, then the replay
            // starts, so the schedule is in place when Replay runs. If no SolutionSelectEvent came
            // from this popup, the name and list from an earlier choice, or null, are passed.
            player.ResetCheckpoint();

            playbackService.SchedulePlayback(solutionName, solution);
            replayService.Replay();

            EnableCanvasInteraction();
        }

        private void OnStopSolution(YesEvent obj)
        {
            popupChannel.Unsubscribe<NoEvent>(OnQuitSolution);
            popupChannel.Unsubscribe<NoEvent>(OnCancel);
            popupChannel.Unsubscribe<YesEvent>(OnStopSolution);
            popupChannel.Unsubscribe<SolutionSelectEvent>(SelectSolution);

            playbackService.Stop();

            EnableCanvasInteraction();
        }
        
        private void EnableCanvasInteraction()
        {
            // canvasGroup is optional; without it only the focus is restored.
            if (canvasGroup != null)
            {
                canvasGroup.alpha = 1f;
                canvasGroup.interactable = true;
                canvasGroup.blocksRaycasts = true;
            }
            // Focus returns to the hint button after a popup closes.
            hintButton.RefocusOnDefault();
        }

        private void DisableCanvasInteraction()
        {
            if (canvasGroup != null)
            {
                // Alpha 0 with interaction and raycasts off hides the controller without disabling
                // it, so OnDisable does not run and its playback subscription stays live.
                canvasGroup.alpha = 0f;
                canvasGroup.interactable = false;
                canvasGroup.blocksRaycasts = false;
            }
        }
    }
}
