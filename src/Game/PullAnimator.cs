/*
 * Sets up and plays a pull of a pullable object. The player faces away from the move, and the long
 * or wide pull clip is chosen from the object's orientation. The object's animator is then given
 * the flip, heavy-tool layer and cart settings. With animateTarget, the object's animator plays
 * the same clip alongside the player, and Dispose releases the helper.
 */
using System;
using Fenralor.Utils.Animations;
using Swizzle;

namespace Game
{
	public class PullAnimator : IAnimator
	{
		private readonly AnimationHelper helper;

		public PullAnimator(Player player, Node playerSource, Node playerDestination, Node pullableNode, bool animateTarget = true)
		{
			// Forward points from the destination back to the source, so the player faces opposite
			// to the direction of travel.
			player.Model.transform.forward = (playerSource.SurfacePosition - playerDestination.SurfacePosition).xoz().normalized;
			int paramHash = pullableNode.SourceElement.PickOrientationBasedAnimationHash(player.Model.transform.forward, AnimationConstants.PULL_LONG_HASH, AnimationConstants.PULL_WIDE_HASH, out bool flip);
			IPullable pullable = pullableNode.SourceElement as IPullable;
			AnimatorWrapper pullableAnimator = pullable.AnimatorWrapper;
			SetProperLayerWeight(pullableAnimator, player);
			pullableAnimator.SetBool(AnimationConstants.FLIP_PUSH_PULL_DIRECTION_HASH, flip);
			player.AnimatorWrapper.SetBool(AnimationConstants.CART_HASH, pullableNode.SourceElement is ShoppingCart);
			// When this is false, only the player's animator plays the pull clip.
			if (animateTarget)
			{
				AnimatorParamData pullableData = new AnimatorParamData(pullableAnimator, pullable.StateHandler, paramHash);
				this.helper = new AnimationHelper(player, paramHash, pullableData, null);
			}
			else
			{
				this.helper = new AnimationHelper(player, paramHash);
			}
		}

		public void Animate(Action finishedCallback)
		{
			this.helper.Animate(finishedCallback, null);
		}

		public void Dispose()
		{
			this.helper.Dispose();
		}

		private void SetProperLayerWeight(AnimatorWrapper pullableAnimator, Player player)
		{
			// A result of -1 means the animator has no such layer, and the heavy-tool setup is
			// skipped. Otherwise the layer is fully on when the inventory holds a hammer and off
			// when it does not.
			int layerIndex = pullableAnimator.GetLayerIndex("HeavyToolLayer");
			if (layerIndex != -1)
			{
				bool haveHammer = player.Inventory.Has<Hammer>();
				pullableAnimator.SetLayerWeight(layerIndex, (!haveHammer) ? 0f : 1f);
				pullableAnimator.TrySetBool(AnimationConstants.HAS_HEAVY_TOOL_HASH, haveHammer);
			}
		}
	}
}
