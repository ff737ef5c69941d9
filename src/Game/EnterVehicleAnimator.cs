using System;
using Fenralor.Utils.Animations;

namespace Game
{
	public class EnterVehicleAnimator : IAnimator
	{
		private readonly AnimationHelper helper;

		/// <summary>
		/// The model takes the vehicle entrance's facing, and the clip is picked by side as for
		/// the exit: every side other than Left gets the right-hand entry.
		/// </summary>
		public EnterVehicleAnimator(Player player, Node vehicleNode, AnimatorWrapper animator, Side side)
		{
			player.Model.transform.forward = (vehicleNode.SourceElement as IVehicleEntrance).Forward;
			int paramHash = (side != Side.Left) ? AnimationConstants.ENTER_VEHICLE_RIGHT_HASH : AnimationConstants.ENTER_VEHICLE_LEFT_HASH;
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
