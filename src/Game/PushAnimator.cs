/*
 * Sets up and plays a push of a pushable object to the next node. The constructor faces the player
 * along the move and decides from the height change whether the object will fall. HandleBarrel or
 * HandleDesk then picks the player clip, the optional fall and push flags, the flip and the
 * rotation angle, and these are written to the object's and the player's animators. Animate
 * ignores the helper's first callback and uses the second to apply the rotation, clear the flags
 * and report completion.
 */
using System;
using Fenralor.Utils.Animations;
using Swizzle;
using UnityEngine;

namespace Game
{
	public class PushAnimator : IAnimator
	{
		private readonly AnimationHelper helper;

		/// <summary>
		/// This is the rotation in degrees applied to the node when the push ends. On slippery
		/// paths it is moved into a rotatable's StoredAngle instead.
		/// </summary>
		private float angle;

		private readonly Node pushableNode;

		private readonly Node pushableDestination;

		private readonly AnimatorWrapper pushableAnimator;

		private readonly Player player;

		/// <summary>
		/// A value of zero means there is no flag of that kind; the flag hashes are written to the
		/// animators only when non-zero.
		/// </summary>
		private int pushableFallHash;

		private int playerPushHash;

		private int pushablePushHash;

		private bool flip;

		public PushAnimator(Player player, Node playerSource, Node pushableSource, Node pushableDestination, Node pushableNode, bool animateTarget = true)
		{
			this.player = player;
			player.Model.transform.forward = (pushableDestination.SurfacePosition - playerSource.SurfacePosition).xoz().normalized;
			this.pushableDestination = pushableDestination;
			this.pushableNode = pushableNode;
			IPushable pushable = pushableNode.SourceElement as IPushable;
			this.pushableAnimator = pushable.AnimatorWrapper;
			// This default clip is overwritten by whichever handler runs below.
			this.playerPushHash = AnimationConstants.PUSH_LONG_HASH;
			float heightDifference = Mathf.Abs(pushableSource.SurfacePosition.y - pushableDestination.SurfacePosition.y);
			// A height change of more than 0.4 units in either direction counts as a fall, for
			// example a 0.5 step.
			bool willFall = heightDifference > 0.4f;
			if (pushableNode.SourceElement is IBarrel)
			{
				HandleBarrel(willFall);
			}
			else
			{
				HandleDesk(willFall);
			}
			SetProperLayerWeight(this.pushableAnimator, player);
			this.pushableAnimator.TrySetFloat(AnimationConstants.JUMP_HEIGHT_HASH, heightDifference);
			if (this.pushableFallHash != 0)
			{
				// The fall flag is mirrored on the player's animator.
				this.pushableAnimator.SetBool(this.pushableFallHash, willFall);
				player.AnimatorWrapper.SetBool(this.pushableFallHash, willFall);
			}
			if (this.pushablePushHash != 0)
			{
				// pushablePushHash is set only when a desk falls into a swimmable destination, so
				// whenever it is set, this writes true.
				this.pushableAnimator.SetBool(this.pushablePushHash, willFall);
			}
			// This tells the object's animator whether a long-axis clip was picked, counting the
			// water and barrel-kick long variants.
			bool wasLong = this.playerPushHash == AnimationConstants.PUSH_LONG_HASH || this.playerPushHash == AnimationConstants.PUSH_LONG_WATER_HASH || this.playerPushHash == AnimationConstants.BARREL_KICK_LONG_HASH;
			this.pushableAnimator.SetBool(AnimationConstants.FLIP_PUSH_PULL_DIRECTION_HASH, flip);
			this.pushableAnimator.SetBool(AnimationConstants.WAS_LONG_HASH, wasLong);
			player.AnimatorWrapper.SetBool(AnimationConstants.CART_HASH, pushableNode.SourceElement is ShoppingCart);
			if (animateTarget)
			{
				AnimatorParamData pushableData = default(AnimatorParamData);
				// On slippery destinations or keep-motion objects, a non-falling push also passes
				// the enter-ice parameter. Any angle is handed to a rotatable and zeroed here, so
				// Animate then rotates the node by 0.
				if (pushableDestination.SourceElement.IsSlippery() || pushableNode.SourceElement is IKeepMotionable)
				{
					if (!willFall)
					{
						pushableData = new AnimatorParamData(this.pushableAnimator, pushable.StateHandler, this.playerPushHash, AnimationConstants.ENTER_ICE_HASH);
					}
					else
					{
						pushableData = new AnimatorParamData(this.pushableAnimator, pushable.StateHandler, this.playerPushHash);
					}
					IRotatable rotatable = pushableNode.SourceElement as IRotatable;
					if (rotatable != null)
					{
						rotatable.StoredAngle = angle;
						angle = 0f;
					}
				}
				else
				{
					pushableData = new AnimatorParamData(this.pushableAnimator, pushable.StateHandler, this.playerPushHash);
				}
				this.helper = new AnimationHelper(player, this.playerPushHash, pushableData, null);
			}
			else
			{
				this.helper = new AnimationHelper(player, this.playerPushHash);
			}
		}

		public void Animate(Action finishedCallback)
		{
			// The first callback does nothing; all completion work happens in the second.
			this.helper.Animate(delegate
			{
			}, delegate
			{
				// The rotation is applied before the flags are cleared, and the callback fires
				// last.
				pushableNode.Rotate(angle);
				if (pushableFallHash != 0)
				{
					pushableAnimator.SetBool(pushableFallHash, false);
					player.AnimatorWrapper.SetBool(pushableFallHash, false);
				}
				if (pushablePushHash != 0)
				{
					pushableAnimator.SetBool(pushablePushHash, false);
				}
				finishedCallback();
			});
		}

		public void Dispose()
		{
			this.helper.Dispose();
		}

		private void HandleDesk(bool willFall)
		{
			// Every branch below picks again with out flip, so the final flip comes from the push
			// clip pick rather than the fall pick.
			pushableFallHash = pushableNode.SourceElement.PickOrientationBasedAnimationHash(player.Model.transform.forward, AnimationConstants.FALL_LONG, AnimationConstants.FALL_WIDE, out flip);
			if (pushableDestination.SourceElement.IsSwimmable())
			{
				if (willFall)
				{
					playerPushHash = pushableNode.SourceElement.PickOrientationBasedAnimationHash(player.Model.transform.forward, AnimationConstants.PUSH_LONG_HASH, AnimationConstants.PUSH_WIDE_HASH, out flip);
					// For example, a desk falling into water with the long push chosen plays
					// PUSH_LONG on the player and sets the long water push flag on the object.
					pushablePushHash = ((playerPushHash != AnimationConstants.PUSH_LONG_HASH) ? AnimationConstants.PUSH_WIDE_WATER_HASH : AnimationConstants.PUSH_LONG_WATER_HASH);
				}
				else
				{
					// A non-falling push into water uses the water variants for the player clip
					// itself.
					playerPushHash = pushableNode.SourceElement.PickOrientationBasedAnimationHash(player.Model.transform.forward, AnimationConstants.PUSH_LONG_WATER_HASH, AnimationConstants.PUSH_WIDE_WATER_HASH, out flip);
				}
			}
			else
			{
				playerPushHash = pushableNode.SourceElement.PickOrientationBasedAnimationHash(player.Model.transform.forward, AnimationConstants.PUSH_LONG_HASH, AnimationConstants.PUSH_WIDE_HASH, out flip);
				angle = 0f;
			}
		}

		private void HandleBarrel(bool willFall)
		{
			// Barrels never get a fall or push flag hash; a fall fires the falling trigger
			// instead.
			playerPushHash = pushableNode.SourceElement.PickOrientationBasedAnimationHash(player.Model.transform.forward, AnimationConstants.BARREL_KICK_LONG_HASH, AnimationConstants.BARREL_KICK_WIDE_HASH, out flip);
			if (willFall)
			{
				pushableAnimator.TrySetTrigger(AnimationConstants.FALLING_HASH);
			}
			angle = 0f;
			// Only the long kick rotates the barrel: by 90 degrees, or by -90 when flipped.
			if (playerPushHash == AnimationConstants.BARREL_KICK_LONG_HASH)
			{
				angle = GetAngle(pushableNode, flip, 90f);
			}
		}

		/// <summary>
		/// Returns the given degrees, negated when flipped.
		/// </summary>
		private float GetAngle(Node node, bool flipped, float degrees)
		{
			if (flipped)
			{
				degrees = 0f - degrees;
			}
			return degrees;
		}

		private static void SetProperLayerWeight(AnimatorWrapper pushableAnimator, Player player)
		{
			int layerIndex = pushableAnimator.GetLayerIndex("HeavyToolLayer");
			if (layerIndex != -1)
			{
				bool haveHammer = player.Inventory.Has<Hammer>();
				pushableAnimator.SetLayerWeight(layerIndex, (!haveHammer) ? 0f : 1f);
				pushableAnimator.TrySetBool(AnimationConstants.HAS_HEAVY_TOOL_HASH, haveHammer);
			}
		}
	}
}
