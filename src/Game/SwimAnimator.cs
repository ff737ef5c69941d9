/*
 * Plays a swim clip from a source node to a destination node, facing the player along the
 * horizontal move and placing it on the destination surface when the clip ends.
 */
using System;
using Fenralor.Utils.Animations;
using Swizzle;

namespace Game
{
	public class SwimAnimator : IAnimator
	{
		private readonly Player player;

		private readonly Node destination;

		private readonly AnimationHelper helper;

		public SwimAnimator(Player player, Node source, Node destination) : this(player, source, destination, AnimationConstants.SWIM_HASH)
		{
		}

		/// <summary>
		/// This constructor lets subclasses play a different clip while keeping the same facing and
		/// landing behaviour.
		/// </summary>
		protected SwimAnimator(Player player, Node source, Node destination, int paramHash)
		{
			this.player = player;
			this.destination = destination;
			player.Model.transform.forward = (destination.SurfacePosition - source.SurfacePosition).xoz().normalized;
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
