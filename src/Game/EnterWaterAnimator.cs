namespace Game
{
	/// <summary>
	/// The step from the bank into the water: played as a swim, with the water-entry clip.
	/// </summary>
	public class EnterWaterAnimator : SwimAnimator
	{
		public EnterWaterAnimator(Player player, Node source, Node destination) : base(player, source, destination, AnimationConstants.ENTER_WATER_HASH)
		{
		}
	}
}
