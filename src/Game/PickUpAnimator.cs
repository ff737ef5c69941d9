/*
 * Chooses and plays a pick-up clip for the collectible on a node. Hammers and planks get floor or
 * wall variants, depending on whether their graphic sits above the player model, and lanterns get
 * their own clip. The chosen graphic is passed to the animation helper in the first or second
 * carried slot, and the player is then turned toward the item.
 */
using System;
using Fenralor.Utils.Animations;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
	public class PickUpAnimator : IAnimator
	{
		private AnimationHelper helper;
		private PlayerRotationHelperService rotationHelper;

		public PickUpAnimator(Player player, Node itemNode)
		{
			rotationHelper = GlobalServiceLocator.Instance.Get<PlayerRotationHelperService>();
			ICollectible collectible = itemNode.SourceElement as ICollectible;
			int paramHash = AnimationConstants.PICKUP_FLOOR_HASH;
			GameObject carried = null;
			GameObject secondCarried = null;
			// Any other collectible type keeps the floor hash and carries nothing.
			if (collectible is Hammer)
			{
				paramHash = ((!IsOnWall(player, itemNode)) ? AnimationConstants.PICKUP_FLOOR_HASH : AnimationConstants.PICKUP_WALL_HASH);
				carried = collectible.CollectibleGraphic.gameObject;
			}
			else if (collectible is Plank)
			{
				paramHash = ((!IsOnWall(player, itemNode)) ? AnimationConstants.PICKUP_PLANK_HASH : AnimationConstants.PICKUP_PLANK_WALL_HASH);
				carried = collectible.CollectibleGraphic.gameObject;
			}
			else if (collectible is Lantern)
			{
				// The lantern graphic goes in the second carried slot, unlike the hammer and the
				// plank.
				paramHash = AnimationConstants.LANTERN_PICKUP_HASH;
				secondCarried = collectible.CollectibleGraphic.gameObject;
			}
			helper = new AnimationHelper(player, paramHash, carried, secondCarried);
			player.Model.transform.forward = rotationHelper.GetDirection(itemNode);
		}

		public void Animate(Action finishedCallback)
		{
			helper.Animate(finishedCallback, null);
		}

		public void Dispose()
		{
		}

		private bool IsOnWall(Player player, Node itemNode)
		{
			ICollectible collectible = itemNode.SourceElement as ICollectible;
			Vector3 position = collectible.CollectibleGraphic.gameObject.transform.position;
			// An item counts as on a wall when its graphic is more than 0.1 units above the
			// model's position; a model at y 0 with a graphic at y 0.05 counts as floor.
			return position.y > player.Model.transform.position.y + 0.1f;
		}
	}
}
