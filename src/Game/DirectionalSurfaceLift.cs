/*
 * A lift surface that moves one unit along its base's forward axis per Left or Right command, and
 * only within leftMoves and rightMoves steps of its start. currentPos tracks the step offset and
 * is changed before the move animation is returned. IsDirectionBlocked reports a target spot
 * already taken by any animated node.
 */
using UnityEngine;
using Fenralor.Utils.Actors;

namespace Game
{
	public class DirectionalSurfaceLift : Surface, IDirectionalReceiver, IMovingPlatform, IPuzzleObjectProperty
	{
        [SerializeField] private ColorID id;

        /// <summary>
        /// Starts at 0 and stays within [-leftMoves, rightMoves].
        /// </summary>
        private int currentPos;

        [SerializeField] private int leftMoves = 2;
        [SerializeField] private int rightMoves = 2;
        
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

        public Transform parentingPlatform
        {
            get
            {
                return BaseTransform;
            }
        }

        public Transform OverrideParent
        {
            get
            {
                return null;
            }
        }

        public bool CanApply(DirectionCommand direction)
        {
            if (direction == DirectionCommand.Left)
            {
                // With leftMoves 2, a step from 0 to -1 is allowed, but from -2 to -3 it is
                // refused.
                return currentPos - 1 >= -leftMoves;
            }
            else if (direction == DirectionCommand.Right)
            {
                return currentPos + 1 <= rightMoves;
            }

            // Commands other than Left and Right are always allowed.
            return true;
        }

		public IAnimator ApplyCommand (DirectionCommand direction)
		{
            // The offset changes as soon as the move is accepted; a refused move or any other
            // command returns null.
            if (direction == DirectionCommand.Left && CanApply(direction))
            {
                currentPos--;
                return new EasedMoveAnimationHelper(this, TargetPosition(direction));
            }
            else if (direction == DirectionCommand.Right && CanApply(direction))
            {
                currentPos++;
                return new EasedMoveAnimationHelper(this, TargetPosition(direction));
            }
			return null;
		}

        public bool IsDirectionBlocked(LevelGraph graph, DirectionCommand direction)
        {
            Vector3 targetPos = TargetPosition(direction);

            var nodes = graph.GetNodes<IAnimated>();
            for (int i = 0; i < nodes.Count; i++)
            {                
                // Compares squared distance with the squared threshold constant, so no square root
                // is needed.
                if (Vector3.SqrMagnitude(nodes[i].Position - targetPos) < DistanceConstants.SQR_MAX_DISTANCE)
                {
                    return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// Left moves along +forward and Right along -forward: at (0,0,0) with forward (1,0,0),
        /// Left targets (1,0,0) and Right (-1,0,0); other commands give the current position.
        /// </summary>
        Vector3 TargetPosition(DirectionCommand direction)
        {
            if (direction == DirectionCommand.Left)
            {
                return BaseTransform.position + (BaseTransform.forward * 1);
            }
            else if (direction == DirectionCommand.Right)
            {
                return BaseTransform.position - (BaseTransform.forward * 1);
            }
            return BaseTransform.position;
        }
    }
}
