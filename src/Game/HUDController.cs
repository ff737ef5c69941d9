/*
 * Routes HUD actions into transitions. Quit and Retry start the "HUD" outro animations, then raise
 * a QuitEvent or call ReplayService.Replay. Selecting the same HUDToggle a second time counts as a
 * confirmation. Services arrive through InjectDependencies, which also subscribes to
 * PerformCommandEvent on GlobalEvents.
 */
using System;
using UnityEngine;
using Fenralor.Utils;
using Fenralor.Utils.Animations;
using Fenralor.Utils.Events;

namespace Game
{
    public class HUDController : MonoBehaviour
    {
        [SerializeField]
        private Animator animator;

        private LocalTransitionManagerService localTransitionManager;
        private ReplayService replayService;
        private IEventDispatcher communicationChannel;
        private GlobalEvents globalEvents;

        private void InjectDependencies(ReplayService replayService, 
            IEventDispatcher communicationChannel, 
            LocalTransitionManagerService localTransitionManager, 
            GlobalEvents globalEvents,
            FirstTimeUserService firstTimeUserService)
        {
            this.replayService = replayService;
            this.communicationChannel = communicationChannel;
            this.localTransitionManager = localTransitionManager;
            this.globalEvents = globalEvents;
            globalEvents.Subscribe<PerformCommandEvent>(OnPerformCommand);
        }

        private void OnDestroy() {
            // Skips unsubscribing when InjectDependencies never ran and so never subscribed.
            if (globalEvents != null) {
                globalEvents.Unsubscribe<PerformCommandEvent>(OnPerformCommand);
            }
        }

        private void Start()
        {
        }

        private void OnHUDConfirm(HUDToggle toggle)
        {
        }


        private void OnToggleGroupSelected(HUDToggle clicked)
        {
            // Selecting the toggle that is already active confirms it. The Unity null check
            // ignores a null or destroyed toggle.
            if (clicked == activeSelection && clicked)
            {
                OnHUDConfirm(clicked);
            }
            activeSelection = clicked;
        }

        private void OnPerformCommand(PerformCommandEvent obj)
        {
           
        }

        private HUDToggle activeSelection;

        

        private void Quit()
        {
            // The QuitEvent is sent from the callback handed to StartOutroAnimations, not
            // immediately.
            localTransitionManager.StartOutroAnimations("HUD", delegate
            {
                communicationChannel.Invoke(new QuitEvent());
                
            });
        }

        private void Retry()
        {
            localTransitionManager.StartOutroAnimations("HUD", replayService.Replay);
        }
    }
}
