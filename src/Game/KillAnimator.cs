/*
 * Fires a death trigger on the player's animator, chosen by kill type, and calls the finished
 * callback immediately instead of waiting for the clip.
 */
using System;
using Fenralor.Utils.Animations;

namespace Game
{
	public class KillAnimator : IAnimator
	{
		public enum KillType
		{
			WaterElectrocution,
			LightningElectrocution,
			Burn,
			Laser
		}

		private readonly Player player;

		private readonly KillType killType;

		public KillAnimator(Player player, KillType killType)
		{
			this.killType = killType;
			this.player = player;
		}

		public void Animate(Action finishedCallback)
		{
			int triggerHash = 0;
			switch (killType)
			{
			case KillType.WaterElectrocution:
				triggerHash = AnimationConstants.ELECTROCUTE_HASH;
				break;
			case KillType.LightningElectrocution:
				triggerHash = AnimationConstants.ELECTROCUTE_LIGHTNING_HASH;
				break;
			case KillType.Burn:
			// Burn and Laser share the burn trigger. A value outside the enum leaves the trigger
			// hash at 0.
			case KillType.Laser:
				triggerHash = AnimationConstants.BURN_HASH;
				break;
			}
			player.AnimatorWrapper.SetTrigger(triggerHash);
			finishedCallback();
		}

		public void Dispose()
		{
		}
	}
}
