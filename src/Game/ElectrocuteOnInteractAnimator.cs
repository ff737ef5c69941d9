using System;

namespace Game
{
    /// <summary>
    /// The player is electrocuted by what it touched.
    /// </summary>
    public class ElectrocuteOnInteractAnimator : IAnimator
    {
        private readonly AnimationHelper helper;

        public ElectrocuteOnInteractAnimator(Player player)
        {
            // Dispose must be called to release the helper.
            helper = new AnimationHelper(player, AnimationConstants.ELECTROCUTE_INTERACT_HASH);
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
