/*
 * Sets up the player's use-switch animation. It writes animator flags for the switch kind, its on
 * state and whether its door is already open, then turns the model toward the switch. The clip is
 * wrapped, together with the switch's own animator, in an AnimationHelper. Animate forwards to
 * that helper; Dispose does nothing.
 */
using System;
using Fenralor.Utils.Animations;
using Swizzle;
using UnityEngine;

namespace Game
{
    public class UseSwitchAnimator : IAnimator
    {        
        private readonly AnimationHelper helper;
        private readonly AnimatorWrapper playerAnimator;

        public UseSwitchAnimator(Player player, Node switchNode, AnimatorWrapper animator)
        {
            playerAnimator = player.AnimatorWrapper;
            SetSwitchType(switchNode);
            var mySwitch = (IManipulableSwitch)switchNode.SourceElement;
            player.AnimatorWrapper.SetBool(AnimationConstants.SWITCH_ON_HASH, mySwitch.IsOn);
            // The door-open flag is written from FirstTimeUse before that flag is cleared, so the
            // first use plays with the door closed and later uses with it open.
            player.AnimatorWrapper.SetBool(AnimationConstants.SWITCH_DOOR_OPEN_HASH, !mySwitch.FirstTimeUse);
            if (mySwitch.FirstTimeUse)
            {
                mySwitch.FirstTimeUse = false;
            }
            // Faces the switch's Position rather than its SurfacePosition, flattened to the
            // horizontal plane.
            player.Model.transform.forward = (switchNode.Position - player.CurrentNode.SurfacePosition).xoz().normalized;
            helper = new AnimationHelper(player, AnimationConstants.USE_SWITCH_HASH, animator);
        }
        
        public void Animate(Action callback)
        {
            helper.Animate(callback);
        }

        public void Dispose()
        {
        }

        private void SetSwitchType(Node mySwitch)
        {
            // Both flags are written on every use, so an earlier switch's type cannot carry over;
            // a switch that is neither kind leaves both false.
            playerAnimator.SetBool(AnimationConstants.ELECTRIC_SWITCH_HASH, mySwitch.SourceElement is ElectricalSwitch);
            playerAnimator.SetBool(AnimationConstants.VALVE_SWITCH_HASH, mySwitch.SourceElement is Valve);
        }
    }
}
