/*
 * Animates the player climbing out of water onto a destination node. A long or wide climb clip is
 * picked from the destination's orientation relative to the player's heading, with floating
 * variants for floatable destinations. When the clip ends, the player is snapped onto the
 * destination surface and completion is reported.
 */
using System;
using Fenralor.Utils.Animations;
using Swizzle;
using UnityEngine;

namespace Game
{
	public class ExitWaterAnimator : IAnimator
	{
		private readonly Player player;

		private readonly Node destination;

		private readonly AnimationHelper helper;

		public ExitWaterAnimator(Player player, Node source, Node destination)
		{
			this.player = player;
			this.destination = destination;
			// Facing uses only the horizontal part of the move, with y dropped by xoz, so the
			// height difference between water and ledge does not tilt the model.
			player.Model.transform.forward = (destination.SurfacePosition - source.SurfacePosition).xoz().normalized;
			bool isFloatable = destination.SourceElement.IsFloatable();
			int longAnimationHash = (!isFloatable) ? AnimationConstants.CLIMB_LONG_HASH : AnimationConstants.CLIMB_FLOATING_LONG_HASH;
			int wideAnimationHash = (!isFloatable) ? AnimationConstants.CLIMB_WIDE_HASH : AnimationConstants.CLIMB_FLOATING_WIDE_HASH;
			// This must run after the forward is set above, because the pick compares the
			// destination's orientation to that heading; the flip output is discarded.
			int paramHash = destination.SourceElement.PickOrientationBasedAnimationHash(player.Model.transform.forward, longAnimationHash, wideAnimationHash, out bool _);
			this.helper = new AnimationHelper(player, paramHash);
		}

		public void Animate(Action finishedCallback)
		{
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
