/*
 * A running conveyor surface driven by direction commands. Right runs it along the base's forward
 * axis and Left against it, each firing the matching animator trigger; any other command stops it.
 * CurrentDirection and IsRunning report the state, ResetDirection stops it without animating, and
 * no command is ever reported as blocked.
 */
using UnityEngine;

namespace Game
{
	public class Conveyor : Surface, IConveyor, IDirectionalReceiver, IPuzzleObjectProperty
	{
		[SerializeField] private ColorID id;
		[SerializeField] private Animator animator;

		public override bool IsLinkable
		{
			get
			{
				return true;
			}
		}

		public override bool IsBlocking
		{
			get
			{
				return true;
			}
		}

		public ColorID ID
		{
			get
			{
				return id;
			}
		}

		public bool IsRunning
		{
			get;
			private set;
		}

		public override int Priority
		{
			get
			{
				return -10;
			}
		}
		
		/// <summary>
		/// With forward (0,0,1), Right gives direction (0,0,1) and Left (0,0,-1); no animator is
		/// returned in any case.
		/// </summary>
		public IAnimator ApplyCommand (DirectionCommand direction)
		{		
			if (direction == DirectionCommand.Right)
			{					
				IsRunning = true;
				CurrentDirection = BaseTransform.forward * 1;
				animator.SetTrigger(AnimationConstants.RIGHT_HASH);
			}
			else if (direction == DirectionCommand.Left)
			{
				IsRunning = true;
				CurrentDirection = -BaseTransform.forward * 1;
				animator.SetTrigger(AnimationConstants.LEFT_HASH);
			}
			else
			{
				// Stopping fires no animator trigger.
				IsRunning = false;
				CurrentDirection = Vector3.zero;
			}
			
			
			return null;
		}

		public bool IsDirectionBlocked(LevelGraph graph, DirectionCommand direction)
		{			
			return false;
		}

		public void ResetDirection()
		{			
			IsRunning = false;
			CurrentDirection = Vector3.zero;
		}

		public Vector3 CurrentDirection
		{
			get;
			private set;
		}
	}
}
