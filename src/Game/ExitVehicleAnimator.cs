/*
 * Plays a one-shot exit-vehicle clip on a given animator after turning the player to the vehicle
 * entrance's forward direction. The public constructor supplies the left and right exit hashes,
 * and the protected one lets subclasses pass their own pair.
 */
using System;
using Fenralor.Utils.Animations;

namespace Game
{
	public class ExitVehicleAnimator : IAnimator
	{
		private readonly AnimationHelper helper;

		public ExitVehicleAnimator(Player player, Node vehicleNode, AnimatorWrapper animator, Side side)
			: this(player, vehicleNode, animator, side, AnimationConstants.EXIT_VEHICLE_LEFT_HASH, AnimationConstants.EXIT_VEHICLE_RIGHT_HASH)
		{
		}

		protected ExitVehicleAnimator(Player player, Node vehicleNode, AnimatorWrapper animator, Side side, int leftHash, int rightHash)
		{
			player.Model.transform.forward = (vehicleNode.SourceElement as IVehicleEntrance).Forward;
			// Any side other than Left picks the right-side hash.
			int paramHash = (side != Side.Left) ? rightHash : leftHash;
			this.helper = new AnimationHelper(player, paramHash, animator);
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
