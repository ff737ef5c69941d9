/*
 * Plays the drive-forward or drive-backward clip for the player's current vehicle and passes
 * completion straight to the caller.
 */
using System;
using Fenralor.Utils.Animations;

namespace Game
{
	public class MoveVehicleAnimator : IAnimator
	{
		private readonly AnimationHelper helper;

		public MoveVehicleAnimator(Player player, Node vehicleNode, AnimatorWrapper animator, bool forward)
		{
			int paramHash = (!forward) ? AnimationConstants.DRIVE_BACKWARD_HASH : AnimationConstants.DRIVE_FORWARD_HASH;
			// The clip runs on the animator of the player's current vehicle, so that vehicle must
			// be set before construction.
			this.helper = new AnimationHelper(player, paramHash, player.CurrentVehicle.AnimatorWrapper);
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
