using System;
using Fenralor.Utils.Animations;
using Swizzle;

namespace Game
{
	public class EnterWaterAnimator : IAnimator
	{
		private readonly Player player;

		private readonly Node destination;

		private readonly AnimationHelper helper;

		/// <summary>
		/// Faces the model along the flattened step from the bank into the water.
		/// </summary>
		public EnterWaterAnimator(Player player, Node source, Node destination)
		{
			this.player = player;
			this.destination = destination;
			player.Model.transform.forward = (destination.SurfacePosition - source.SurfacePosition).xoz().normalized;
			this.helper = new AnimationHelper(player, AnimationConstants.ENTER_WATER_HASH);
		}

		public void Animate(Action finishedCallback)
		{
			this.helper.Animate(delegate
			{
				// The model is placed on the water surface once the entry clip ends.
				player.SetAnimatedPosition(destination.SurfacePosition);
				finishedCallback();
			}, null);
		}

		public void Dispose()
		{
		}
	}
}
