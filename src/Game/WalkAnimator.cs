/*
 * Builds the player's walk or jump between two nodes, either of which may be a floating element.
 * Stepping from a floating element onto one that is not floating drives the source's animator with
 * the walk clip, in the push-pull direction that the destination's orientation picks. Stepping
 * onto a floating element swaps the walk for a long or wide jump chosen from the destination's
 * orientation, and drives the destination's animator with it. Animate runs the helper and, when it
 * ends, snaps the player to the destination surface position before calling the caller's callback.
 */
using System;
using Fenralor.Utils.Animations;
using Swizzle;
using UnityEngine;

namespace Game
{
    public class WalkAnimator : IAnimator
    {
        private readonly Player player;
        private readonly AnimationHelper helper;
        
        private Vector3 targetPosition;
        
        public WalkAnimator(Player player, Node source, Node destination)
        {
            this.player = player;

            targetPosition = destination.SurfacePosition;
            player.Model.transform.forward = (targetPosition - source.SurfacePosition).xoz().normalized;

            int animationHash = AnimationConstants.WALK_HASH;
            AnimatorParamData? pushPullData = null;
            AnimatorParamData? liftData = null;
            // A floating-to-floating move skips this branch because the destination is floating,
            // leaving only the jump below; a non-floating source skips it too.
            IFloatable myFloatableSrc = source.SourceElement as IFloatable;
            if (myFloatableSrc != null)
            {
                if (myFloatableSrc.IsFloating)
                {
                    IFloatable myFloatableDst = destination.SourceElement as IFloatable;
                    if (myFloatableDst == null || !myFloatableDst.IsFloating)
                    {
                        bool flip;
                        // Only the flip flag is wanted here, so the two hashes passed are
                        // zero and the return value is ignored.
                        destination.SourceElement.PickOrientationBasedAnimationHash(player.Model.transform.forward, 0, 0, out flip);
                        
                        AnimatorWrapper wrapper = myFloatableSrc.AnimatorWrapper;
                        wrapper.SetBool(AnimationConstants.FLIP_PUSH_PULL_DIRECTION_HASH, flip);
                        pushPullData = new AnimatorParamData(wrapper, 
                            myFloatableSrc.StateHandler, AnimationConstants.WALK_HASH);
                    }
                }
            }

            // This check is independent of the first: any move onto a floating destination becomes
            // a jump, whatever the source.
            IFloatable myFloatableDest = destination.SourceElement as IFloatable;
            if (myFloatableDest != null)
            {
                if (myFloatableDest.IsFloating)
                {
                    bool flip;
                    animationHash = destination.SourceElement.PickOrientationBasedAnimationHash(player.Model.transform.forward,
                        AnimationConstants.JUMP_FLOATING_LONG_HASH, AnimationConstants.JUMP_FLOATING_WIDE_HASH, out flip);
                    
                    AnimatorWrapper wrapper = myFloatableDest.AnimatorWrapper;
                    wrapper.SetBool(AnimationConstants.FLIP_PUSH_PULL_DIRECTION_HASH, flip);
                    liftData = new AnimatorParamData(wrapper, 
                        myFloatableDest.StateHandler, animationHash);
                }
            }

            // At most one of pushPullData and liftData is set, since the first needs a
            // non-floating destination and the second a floating one; an ordinary walk leaves both
            // null.
            helper = new AnimationHelper(player, animationHash, pushPullData, liftData);
        }
        
        public void Animate(Action callback)
        {
            helper.Animate(() =>
            {
                // The position is set before the callback, so the caller's code already sees the
                // player at the destination.
                player.SetAnimatedPosition(targetPosition);
                callback();
            });
        }

        public void Dispose()
        {
        }
    }
}
