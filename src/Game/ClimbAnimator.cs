using System;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Climbs the player up onto the destination, with the floating-platform clips when it floats;
    /// the model is placed on the destination once the clip ends.
    /// </summary>
    public class ClimbAnimator : IAnimator
    {
        private readonly Player player;
        private readonly Vector3 targetPosition;
        private readonly AnimationHelper helper;

        public ClimbAnimator(Player player, Node source, Node destination)
        {
            this.player = player;
            targetPosition = destination.SurfacePosition;
            player.Model.transform.forward = (targetPosition - source.SurfacePosition).xoz().normalized;

            bool floating = destination.SourceElement.IsFloating();
            int hash = destination.SourceElement.PickOrientationBasedAnimationHash(player.Model.transform.forward,
                floating ? AnimationConstants.CLIMB_FLOATING_LONG_HASH : AnimationConstants.CLIMB_LONG_HASH,
                floating ? AnimationConstants.CLIMB_FLOATING_WIDE_HASH : AnimationConstants.CLIMB_WIDE_HASH, out bool _);
            helper = new AnimationHelper(player, hash);
        }

        public void Animate(Action finishedCallback)
        {
            helper.Animate(() =>
            {
                player.SetAnimatedPosition(targetPosition);
                finishedCallback();
            });
        }

        public void Dispose()
        {
            helper.Dispose();
        }
    }
}
