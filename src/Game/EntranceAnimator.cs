using System;

namespace Game
{
    /// <summary>
    /// Brings the player out of an entrance: the model appears on the entrance facing its way and
    /// walks out.
    /// </summary>
    public class EntranceAnimator : IAnimator
    {
        private readonly AnimationHelper helper;

        public EntranceAnimator(Player player, Node entrance)
        {
            player.SetAnimatedPosition(entrance.SurfacePosition);
            player.Model.transform.forward = entrance.SourceElement.Forward.xoz().normalized;
            helper = new AnimationHelper(player, AnimationConstants.WALK_HASH);
        }

        public void Animate(Action finishedCallback)
        {
            helper.Animate(finishedCallback);
        }

        public void Dispose()
        {
            helper.Dispose();
        }
    }
}
