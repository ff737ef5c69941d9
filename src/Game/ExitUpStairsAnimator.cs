/*
 * Plays the stairs-top climb clip as the player leaves a stairs exit node. The constructor snaps
 * the player to the exit's transform and faces it along the exit's forward axis. Animate then runs
 * the same helper twice in sequence.
 */
using System;
using Fenralor.Utils.Animations;
using UnityEngine;

namespace Game
{
	public class ExitUpStairsAnimator : IAnimator
	{
		private readonly Player player;
		private readonly Node exit;
		private readonly AnimationHelper helper;

		public ExitUpStairsAnimator(Player player, Node exit)
		{
			Transform transform = exit.SourceElement.transform;
			this.player = player;
			this.exit = exit;
			player.SetAnimatedPosition(transform.position);
			player.Model.transform.forward = transform.forward;
			this.helper = new AnimationHelper(player, AnimationConstants.CLIMB_STAIRS_UP_TOP_HASH);
		}

		public void Animate(Action finishedCallback)
		{
			Transform trans = exit.SourceElement.transform;
			this.helper.Animate(() =>
			{
				// Between the two runs, the model turns to face opposite the exit's right axis.
				player.Model.transform.forward = -trans.right;
				this.helper.Animate(finishedCallback, null);
			}, null);
		}

		public void Dispose()
		{
		}
	}
}
