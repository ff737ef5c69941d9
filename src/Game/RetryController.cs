/*
 * Handles the in-level quit and retry buttons, each of which opens a confirmation popup. A press
 * pushes a popup state machine onto the flow layer stack, takes that layer's event dispatcher from
 * its injector, subscribes to its yes and no events and hides this canvas. Yes replays the level
 * or raises a quit event, depending on which popup was opened. No shows the canvas again and
 * restores focus. Each press overwrites popupChannel and retryPopup, which the answer handlers
 * then read.
 */
using Fenralor.Utils;
using Fenralor.Utils.ButtonComponents;
using Fenralor.Utils.Events;
using Fenralor.Utils.Injection;
using Fenralor.Utils.NodeCore;
using Fenralor.Utils.NodeRuntime;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
    public class RetryController : MonoBehaviour
    {
        [SerializeField] InteractiveButtonComponent quit;
        [SerializeField] InteractiveButtonComponent retry;
        [SerializeField] CanvasGroup canvasGroup;

        /// <summary>
        /// GUID strings of state machine assets, loaded only when the matching button is pressed.
        /// </summary>
        [SerializeField][GUIDResource(typeof(StateMachineData))] string quitConfirmStateMachine;
        [SerializeField][GUIDResource(typeof(StateMachineData))] string retryConfirmStateMachine;

        ReplayService replay;
        /// <summary>
        /// Dispatcher of the popup layer opened most recently. Answers are read from it, not from
        /// communicationChannel.
        /// </summary>
        IEventDispatcher popupChannel;
        IEventDispatcher communicationChannel;
        FlowLayerService flowLayerService;
        /// <summary>
        /// Records which popup is open, so OnYes picks the action and EnableCanvasInteraction picks
        /// the button to refocus.
        /// </summary>
        bool retryPopup;

        /// <summary>
        /// popupChannel is not injected here; it is taken from each popup layer as it is pushed.
        /// </summary>
        void InjectDependencies(ReplayService replay, FlowLayerService flowLayerService, IEventDispatcher communicationChannel)
        {
            this.replay = replay;
            this.flowLayerService = flowLayerService;
            this.communicationChannel = communicationChannel;
        }

        /// <summary>
        /// Subscribed in OnEnable and removed in OnDisable, so a disabled controller opens no
        /// popups.
        /// </summary>
        protected void OnEnable()
        {
            quit.SubscribeToSubmit(OnQuit);
            retry.SubscribeToSubmit(OnRetry);
        }

        protected void OnDisable()
        {
            quit.UnsubscribeToSubmit(OnQuit);
            retry.UnsubscribeToSubmit(OnRetry);
        }

        void OnQuit()
        {
            // The result is cast to LayerActivator to reach the new layer's own injector, which
            // provides the popup's dispatcher.
            var layerActivator = flowLayerService.Stack.Activator.PushStateMachine(quitConfirmStateMachine.Load<StateMachineData>(),false,true) as LayerActivator;
            var injector = layerActivator.InterfaceInjector.GetModule<IDependencyInjector>();
            popupChannel = injector.GetInjectable<IEventDispatcher>();
            retryPopup = false;
            popupChannel.Subscribe<YesEvent>(OnYes);
            popupChannel.Subscribe<NoEvent>(OnNo);
            DisableCanvasInteraction();
        }

        void OnRetry()
        {
            var layerActivator = flowLayerService.Stack.Activator.PushStateMachine(retryConfirmStateMachine.Load<StateMachineData>(), false, true) as LayerActivator;
            var injector = layerActivator.InterfaceInjector.GetModule<IDependencyInjector>();
            popupChannel = injector.GetInjectable<IEventDispatcher>();
            retryPopup = true;
            popupChannel.Subscribe<YesEvent>(OnYes);
            popupChannel.Subscribe<NoEvent>(OnNo);
            DisableCanvasInteraction();
        }

        void OnYes(YesEvent evt)
        {
            // Both handlers are removed on either answer, so a popup is answered once and no
            // handlers stay on its channel.
            popupChannel.Unsubscribe<YesEvent>(OnYes);
            popupChannel.Unsubscribe<NoEvent>(OnNo);

            if (retryPopup)
            {
                replay.Replay();
            }
            else
            {
                communicationChannel.Invoke(new QuitEvent());
            }
        }

        void OnNo(NoEvent evt)
        {
            popupChannel.Unsubscribe<YesEvent>(OnYes);
            popupChannel.Unsubscribe<NoEvent>(OnNo);
            // OnYes does not show the canvas again; only this path does.
            EnableCanvasInteraction();
        }

        void EnableCanvasInteraction()
        {
            // The canvas group is optional; focus is restored even without it.
            if(canvasGroup != null)
            {
                canvasGroup.alpha = 1;
                canvasGroup.interactable = true;
                canvasGroup.blocksRaycasts = true;
            }

            if(retryPopup)
            {
                retry.RefocusOnDefault();
            }
            else
            {
                quit.RefocusOnDefault();
            }
        }

        void DisableCanvasInteraction()
        {
            if(canvasGroup != null)
            {
                canvasGroup.alpha = 0;
                canvasGroup.interactable = false;
                canvasGroup.blocksRaycasts = false;
            }
        }
    }
}
