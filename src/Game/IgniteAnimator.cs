/*
 * Plays the lantern-throw clip with the player facing the direction the rotation helper service
 * gives for the flammable node. When the clip ends, the lantern's graphic is re-parented under the
 * root of the lantern node's element before completion is reported.
 */
using System;
using Fenralor.Utils.Animations;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
	public class IgniteAnimator : IAnimator
	{
		private readonly Node lanternNode;

		private readonly Lantern lantern;

		private readonly Node flammableNode;

		private AnimationHelper helper;

		private PlayerRotationHelperService rotationHelper;

		public IgniteAnimator(Player player, Node lanternNode, Node flammableNode)
		{
			this.lanternNode = lanternNode;
			this.lantern = (lanternNode.SourceElement as Lantern);
			this.rotationHelper = GlobalServiceLocator.Instance.Get<PlayerRotationHelperService>();
			player.Model.transform.forward = rotationHelper.GetDirection(flammableNode);
			this.helper = new AnimationHelper(player, AnimationConstants.LANTERN_THROW_HASH);
		}

		public void Animate(Action finishedCallback)
		{
			this.helper.Animate(delegate
			{
				// Moving the graphic under that root transform means it no longer follows its
				// previous parent.
				lantern.CollectibleGraphic.transform.parent = lanternNode.SourceElement.transform.root;
				finishedCallback();
			}, null);
		}

		public void Dispose()
		{
		}
	}
}
