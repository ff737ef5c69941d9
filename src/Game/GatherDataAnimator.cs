/*
 * Turns the player horizontally toward a data node, measured from the player's current surface
 * position, and plays the gather-data clip on the supplied animator, passing completion straight
 * to the caller.
 */
using System;
using Fenralor.Utils.Animations;
using Swizzle;

namespace Game
{
	public class GatherDataAnimator : IAnimator
	{
		private readonly AnimationHelper helper;

		public GatherDataAnimator(Player player, Node dataNode, AnimatorWrapper animator)
		{
			player.Model.transform.forward = (dataNode.Position - player.CurrentNode.SurfacePosition).xoz().normalized;
			this.helper = new AnimationHelper(player, AnimationConstants.GATHER_DATA_HASH, animator);
		}

		public void Animate(Action finishedCallback)
		{
			this.helper.Animate(finishedCallback, null);
		}

		public void Dispose()
		{
		}
	}
}
