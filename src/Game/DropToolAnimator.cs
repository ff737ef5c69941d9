using System;

namespace Game
{
    /// <summary>
    /// The player drops the carried tool; its graphic is let go where the hand left it.
    /// </summary>
    public class DropToolAnimator : IAnimator
    {
        private readonly Node tool;
        private readonly AnimationHelper helper;

        public DropToolAnimator(Player player, Node tool)
        {
            this.tool = tool;
            helper = new AnimationHelper(player, AnimationConstants.DROP_TOOL_HASH);
        }

        public void Animate(Action finishedCallback)
        {
            helper.Animate(() =>
            {
                // Runs only after the animation ends. Tools that are not collectibles, or have no
                // graphic, skip the reparenting but still call finishedCallback.
                var collectible = tool.SourceElement as ICollectible;
                if (collectible != null && collectible.CollectibleGraphic != null)
                {
                    // worldPositionStays is true, so the graphic keeps the world pose the hand
                    // left it in.
                    collectible.CollectibleGraphic.SetParent(tool.SourceElement.transform, true);
                }
                finishedCallback();
            });
        }

        public void Dispose()
        {
            helper.Dispose();
        }
    }
}
