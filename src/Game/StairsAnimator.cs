/*
 * Plays a stairs climb between two nodes and snaps the player onto the destination surface when
 * the clip ends. The clip is picked from six up and down variants, based on which ends are stairs
 * elements and whether the destination is higher.
 */
using System;
using Fenralor.Utils.Animations;
using Swizzle;
using UnityEngine;

namespace Game
{
	public class StairsAnimator : IAnimator
	{
		private readonly Player player;

		private readonly Node destination;

		private readonly AnimationHelper helper;

		public StairsAnimator(Player player, Node sourceNode, Node destinationNode)
		{
			this.player = player;
			destination = destinationNode;
			// Facing uses node Position rather than SurfacePosition, flattened onto the horizontal
			// plane.
			player.Model.transform.forward = (destinationNode.Position - sourceNode.Position).xoz().normalized;
			int animation;
			// Between two stairs nodes the choice is plain up or down by surface height, and equal
			// heights count as down.
			if (sourceNode.SourceElement is Stairs && destinationNode.SourceElement is Stairs)
			{
				if (sourceNode.SurfacePosition.y < destinationNode.SurfacePosition.y)
				{
					animation = AnimationConstants.CLIMB_STAIRS_UP_HASH;
				}
				else
				{
					animation = AnimationConstants.CLIMB_STAIRS_DOWN_HASH;
				}

			}
			else if (sourceNode.SourceElement is Stairs && !(destinationNode.SourceElement is Stairs))
			{
				if (sourceNode.SurfacePosition.y < destinationNode.SurfacePosition.y)
				{
					animation = AnimationConstants.CLIMB_STAIRS_UP_TOP_HASH;
				}
				else
				{
					animation = AnimationConstants.CLIMB_STAIRS_DOWN_BOTTOM_HASH;
				}
			}
			else 
			{
				if (sourceNode.SurfacePosition.y < destinationNode.SurfacePosition.y)
				{
					animation = AnimationConstants.CLIMB_STAIRS_UP_BOTTOM_HASH;
				}
				else
				{
					animation = AnimationConstants.CLIMB_STAIRS_DOWN_TOP_HASH;
				}
			}
			this.helper = new AnimationHelper(player, animation);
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
