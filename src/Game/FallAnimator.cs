/*
 * Drives a jump down from a source node to a destination node. The constructor faces the player
 * horizontally toward the destination and feeds the height drop to the animator's jump-height
 * float. Animate plays the jump clip and then places the player on the destination surface.
 */
using System;
using Fenralor.Utils.Animations;
using Swizzle;
using UnityEngine;

namespace Game
{
	public class FallAnimator : IAnimator
	{
		private readonly Player player;

		private readonly Node destination;

		private readonly AnimationHelper helper;

		public FallAnimator(Player player, Node source, Node destination)
		{
			this.player = player;
			this.destination = destination;
			player.Model.transform.forward = (destination.SurfacePosition - source.SurfacePosition).xoz().normalized;
			this.helper = new AnimationHelper(player, AnimationConstants.JUMP_DOWN_HASH);
			// For example, a source at y 3 and a destination at y 1 give a jump height of 2; the
			// Abs keeps the value positive.
			player.AnimatorWrapper.SetFloat(AnimationConstants.JUMP_HEIGHT_HASH, Mathf.Abs(source.SurfacePosition.y - destination.SurfacePosition.y));
		}

		public void Animate(Action finishedCallback)
		{
			// Landing in swimmable terrain also fires the enter-water trigger before the jump
			// plays.
			if (destination.SourceElement is ISwimmable)
			{
				player.AnimatorWrapper.SetTrigger(AnimationConstants.ENTER_WATER_HASH);
			}
			this.helper.Animate(delegate
			{
				player.SetAnimatedPosition(destination.SurfacePosition);
				finishedCallback();
			}, null);
		}

		public void Dispose()
		{
		}
	}
}
