/*
 * Drives the player through a serialized list of commands one at a time, starting each step when
 * the previous one ends. On activation it first predicts where the whole list will leave the
 * player by summing per-command offsets, then starts FireNextInQueue after a short delay. Animated
 * steps continue from their animation callback after snapping to the nearest graph node, waits
 * continue from a coroutine, and turns continue at once. When the list is used up, or when
 * checkpoints exist and this is not an outro, it publishes CommandDoneEvent; for non-outros it
 * also places the player on the node closest to the predicted end point.
 */
using UnityEngine;
using Fenralor.Utils.NodeCore;
using Swizzle;
using Fenralor.Utils;
using Fenralor.Utils.Events;
using System.Collections.Generic;
using System.Collections;

namespace Game 
{
	/// <summary>
	/// Forces the player to do a sequence of actions over time.
	/// Possible actions are in the CommandTypes enum.
	/// </summary>
	public class AutoCommandAction : Action 
	{
		[SerializeField]
		private List<CommandTypes> commands;

		private Player player;
		private LevelGraph graph;
		/// <summary>
		/// Index of the next command to fire; nothing here decreases it.
		/// </summary>
		private int currentCommand;

		private IEventDispatcher events;
		private CoroutineService coroutineService;
		/// <summary>
		/// When false, any recorded checkpoint makes the action skip its commands and move the
		/// player straight to the node nearest its current position, because the prediction then
		/// stops at the model's own position.
		/// </summary>
		[SerializeField]
		private bool isOutro = true;

		public enum CommandTypes
		{
			TurnLeft,
			TurnRight,
			WalkForward,
			Stairs_ClimbEnter,
			Stairs_ClimbContinue,
			Stairs_ClimbExit,
			Stairs_DescendEnter,
			Stairs_DescendContinue,
			Stairs_DescendExit,
			JumpDown,
			ClimbUp,
			WaitASecond,
			WaitHalfASecond
		}
		/// <summary>
		/// Injects the most basic dependencies.
		/// </summary>
		public void InjectDependencies(World world, CoroutineService coroutineService, IEventDispatcher events)
		{
			this.events = events;
			this.coroutineService = coroutineService;
			player = world.Player;
			graph = world.Graph;
		}
		/// <summary>
		/// Working state for the prediction: after CalculateFinalPosition these hold the facing and
		/// world position expected at the end of the list.
		/// </summary>
		private Vector3 currentForward;
		private Vector3 currentPosition;
		public override void OnActivate()
		{
			base.OnActivate();
			CalculateFinalPosition();
			//Wait for 0.3 seconds, so that the player arrives at the node and waits for the swipe.
			coroutineService.StartCoroutine(WaitForIdle(0.3f), this);
		}
		IEnumerator WaitForIdle(float sec)
		{
			yield return new WaitForSeconds(sec);
            FireNextInQueue();
		}

		/// <summary>
		/// The prediction starts from the model's transform and walks the list from index zero;
		/// turns replace the forward vector and every other command adds an offset. For example,
		/// from the origin facing (0,0,1), the list WalkForward, TurnRight, Stairs_ClimbEnter adds
		/// (0,0,1), turns to (1,0,0), then adds (1,0.5,0), ending at (1,0.5,1).
		/// </summary>
		private void CalculateFinalPosition()
		{
			currentForward = player.Model.transform.forward;
			currentPosition = player.Model.transform.position;

			if (currentCommand >= commands.Count || (player.Checkpoints.Count > 0 && !isOutro))
			{
				return;
			}
			for (int i = 0; i < commands.Count; i++)
			{
				if (commands[i] == CommandTypes.TurnLeft || commands[i] == CommandTypes.TurnRight)
				{
					currentForward = InterpretCommandType(commands[i]);
				}
				else
				{
					currentPosition += InterpretCommandType(commands[i]);
				}
			}
		}
		/// <summary>
		/// Returns a new forward vector for turns and a position offset for everything else; waits
		/// fall to default and add nothing. With forward (0,0,1), Cross(forward, up) gives
		/// (-1,0,0), the left side in Unity's left-handed axes, and the negation gives the right.
		/// </summary>
		private Vector3 InterpretCommandType(CommandTypes commandType)
		{
			switch (commandType)
			{
				case CommandTypes.TurnLeft:
					return Vector3.Cross(currentForward, Vector3.up);
				case CommandTypes.TurnRight:
					return -Vector3.Cross(currentForward, Vector3.up);
				case CommandTypes.WalkForward:
					return currentForward * 1f;
				case CommandTypes.Stairs_ClimbEnter:
					return MoveForward(currentForward, Vector3.up);
				case CommandTypes.Stairs_ClimbContinue:
					return MoveForward(currentForward, Vector3.up);
				case CommandTypes.Stairs_ClimbExit:
					return MoveForward(currentForward, Vector3.up);
				case CommandTypes.Stairs_DescendEnter:
					return MoveForward(currentForward, Vector3.down);
				case CommandTypes.Stairs_DescendContinue:
					return MoveForward(currentForward, Vector3.down);
				case CommandTypes.Stairs_DescendExit:
					return MoveForward(currentForward, Vector3.down);
				case CommandTypes.JumpDown:
					return MoveForward(currentForward, Vector3.down);
				case CommandTypes.ClimbUp:
					return MoveForward(currentForward, Vector3.up);
				default:
					return Vector3.zero;
			}
		}
		/// <summary>
		/// One unit along the facing plus half a unit along the given vertical; every stair, jump
		/// and climb command uses this same step in the prediction.
		/// </summary>
		private Vector3 MoveForward(Vector3 forward, Vector3 up)
		{
			return forward * 1f + up * 0.5f;
		}
		private void FireNextInQueue()
		{
			
			// Same skip condition as CalculateFinalPosition, so the prediction and the playback
			// agree on whether the commands run at all.
			if (currentCommand >= commands.Count || (player.Checkpoints.Count > 0 && !isOutro))
			{
				events.Invoke(new CommandDoneEvent());
				if (!isOutro)
				{
					Node node = GraphHelper.FindClosestNode(currentPosition, graph);
					player.SetCurrentNode(node, true, true);
				}
				return;
			}
			CommandTypes type = commands[currentCommand];
			// Advanced before the step runs, so the call made from a callback or coroutine reads
			// the following command.
			currentCommand++;
			AnimationHelper helper = null;
			switch (type)
			{
				case CommandTypes.TurnLeft:
					// Turns rotate the model at once with no animation and fall through to the
					// direct FireNextInQueue call at the end.
					player.Model.transform.forward = -player.Model.transform.right.xoz().normalized;
					break;
				case CommandTypes.TurnRight:
					player.Model.transform.forward = player.Model.transform.right.xoz().normalized;
					break;
				case CommandTypes.WalkForward:
					helper = new AnimationHelper(player, AnimationConstants.WALK_HASH);
					break;
				case CommandTypes.Stairs_ClimbEnter:
					helper = new AnimationHelper(player, AnimationConstants.CLIMB_STAIRS_UP_BOTTOM_HASH);
					break;
				case CommandTypes.Stairs_ClimbContinue:
					helper = new AnimationHelper(player, AnimationConstants.CLIMB_STAIRS_UP_HASH);
					break;
				case CommandTypes.Stairs_ClimbExit:
					helper = new AnimationHelper(player, AnimationConstants.CLIMB_STAIRS_UP_TOP_HASH);
					break;
				case CommandTypes.Stairs_DescendEnter:
					helper = new AnimationHelper(player, AnimationConstants.CLIMB_STAIRS_DOWN_TOP_HASH);
					break;
				case CommandTypes.Stairs_DescendContinue:
					helper = new AnimationHelper(player, AnimationConstants.CLIMB_STAIRS_DOWN_HASH);
					break;
				case CommandTypes.Stairs_DescendExit:
					helper = new AnimationHelper(player, AnimationConstants.CLIMB_STAIRS_DOWN_BOTTOM_HASH);
					break;
				case CommandTypes.JumpDown:
					helper = new AnimationHelper(player, AnimationConstants.JUMP_DOWN_HASH);
					break;
				case CommandTypes.ClimbUp:
					helper = new AnimationHelper(player, AnimationConstants.CLIMB_LONG_HASH);
					break;
				// Waits return here; WaitForIdle calls FireNextInQueue when the coroutine
				// finishes, resuming the chain.
				case CommandTypes.WaitASecond:
					coroutineService.StartCoroutine(WaitForIdle(1f), this);
					return;
				case CommandTypes.WaitHalfASecond:
					coroutineService.StartCoroutine(WaitForIdle(0.5f), this);
					return;
				default:
					break;
			}
			if (helper != null)
			{
				// Snapping before continuing puts the player back on a graph node between animated
				// steps.
				helper.Animate(() =>
				{
					player.SnapToClosestNode(graph);
					FireNextInQueue();
				});
				return;
			}

			FireNextInQueue();
		}
	}
}
