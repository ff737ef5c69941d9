using Fenralor.Utils.Animations;

namespace Game
{
	/// <summary>
	/// Getting into a vehicle through an entrance: played as the exit, with the entry clips.
	/// </summary>
	public class EnterVehicleAnimator : ExitVehicleAnimator
	{
		public EnterVehicleAnimator(Player player, Node vehicleNode, AnimatorWrapper animator, Side side)
			: base(player, vehicleNode, animator, side, AnimationConstants.ENTER_VEHICLE_LEFT_HASH, AnimationConstants.ENTER_VEHICLE_RIGHT_HASH)
		{
		}
	}
}
