/*
 * Plays a level intro by blending the player's animator controller to the intro one, waiting until
 * the player enters the Idle state, then blending back and sending NextEvent to advance. Without
 * an intro controller, NextEvent is sent right away. Without a game controller resource, the
 * controller that was active before the intro is restored.
 */
using Fenralor.Utils;
using Fenralor.Utils.Animations;
using Fenralor.Utils.Events;
using Fenralor.Utils.NodeCore;
using UnityEngine;

namespace Game
{
    public class EnterLevelAction : Fenralor.Utils.NodeCore.Action
    {
        private Player player;
        
        [SerializeField]
        [GUIDResource(typeof(RuntimeAnimatorController))]
        private string gameControllerResource;

        [SerializeField]
        [GUIDResource(typeof(RuntimeAnimatorController))]
        private string introControllerResource;
        
        private RuntimeAnimatorController introController;
        private RuntimeAnimatorController gameController;
        private AnimatorControllerBlenderService blendService;
        private IEventDispatcher communicationChannel;
        private CoroutineService coroutineService;

        public void InjectDependencies(Player player, AnimatorControllerBlenderService blendService, IEventDispatcher communicationChannel, CoroutineService coroutineService)        
        {
            this.player = player;
            this.blendService = blendService;
            this.communicationChannel = communicationChannel;
            this.coroutineService = coroutineService;
        }

        public override void OnActivate()
        {
            base.OnActivate();
            
            if (!string.IsNullOrEmpty(introControllerResource))
            {
                introController = introControllerResource.Load<RuntimeAnimatorController>();
            }

            if (introController != null)
            {
                // The action itself is the coroutine context.
                coroutineService.StartCoroutine(ControllerSwap(introController, true), this, string.Empty);
            }
            else
            {
                communicationChannel.Invoke(new NextEvent());    
            }
        }

        private System.Collections.IEnumerator ControllerSwap(RuntimeAnimatorController controller, bool start)
        {
            // Records the current controller before blending; after the intro swap this is the
            // fallback game controller used when no game resource is set.
            gameController = player.AnimatorWrapper.RuntimeAnimatorController;
            // Blends to the given controller with a blend length of 0.01.
            yield return blendService.BlendAnimationControllers(player.AnimatorWrapper, controller, 0.01f);

            // After the intro swap, wait for Idle; after the swap back, stop listening and
            // advance.
            if(start)
                player.StateHandler.BiomechanicStateEnteredEvent += BiomechanicStateEnteredEvent;
            else
            {
                player.StateHandler.BiomechanicStateEnteredEvent -= BiomechanicStateEnteredEvent;
                communicationChannel.Invoke(new NextEvent());    
            }
        }

        private void BiomechanicStateEnteredEvent(string state)
        {   
            // The handler is removed on the first Idle, so only one swap-back coroutine starts.
            if (state == "Idle")
            {
                player.StateHandler.BiomechanicStateEnteredEvent -= BiomechanicStateEnteredEvent;
                if (!string.IsNullOrEmpty(gameControllerResource))
                {
                    // A set resource overrides the controller recorded before the intro.
                    gameController = gameControllerResource.Load<RuntimeAnimatorController>();
                }

                if (gameController != null)
                {
                    coroutineService.StartCoroutine(ControllerSwap(gameController, false), this, string.Empty);
                }
                else
                {
                    communicationChannel.Invoke(new NextEvent());    
                }
            }
        }
    }
}
