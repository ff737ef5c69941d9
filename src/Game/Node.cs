/*
 * Wraps one puzzle element with a graph position and a surface point that takes its y from the
 * element's surface height. TeleportNode, SetAnimatedPosition, MoveNode and Center write the
 * element's transform and refresh the surface point. UpdatePosition goes the other way, copying
 * the transform into the node.
 */
using UnityEngine;

namespace Game
{
    public class Node
    {
        public readonly PuzzleElement SourceElement;

        private Vector3 position;

        public Node(Vector3 position, PuzzleElement sourceElement)
        {
            SourceElement = sourceElement;
            Position = position;

            UpdateCachedPosition();

            // New nodes start Dirty so that the next graph refresh handles them.
            Dirty = true;
        }

        public Node(PuzzleElement sourceElement) : this(sourceElement.transform.position, sourceElement)
        {

        }

        public bool Dirty
        {
            get; set;
        }

        public Vector3 Position
        {
            get
            {
                return position;
            }
            private set
            {
                position = value;
            }
        }

        /// <summary>
        /// SurfaceHeight is read only when the position changes, so a change of surface height
        /// alone appears here only after UpdatePosition or a move.
        /// </summary>
        private Vector3 cachedPosition;
        public Vector3 SurfacePosition
        {
            get
            {
                return cachedPosition;
            }
        }

        public void UpdatePosition()
        {
            Position = SourceElement.transform.position;

            UpdateCachedPosition();
        }

        /// <summary>
        /// Only IMovable elements are moved. Momentum receives the step from the old position
        /// before the teleport overwrites that position.
        /// </summary>
        public void MoveNode(Vector3 newPosition)
        {
            var movable = SourceElement as IMovable;
            if (movable != null)
            {
                movable.Momentum = newPosition - Position;
                TeleportNode(newPosition);
            }
            else
            {
                Debug.LogError("TRYING TO MOVE A NODE THAT IS NOT IMOVEABLE!");
            }
        }

        public void TeleportNode(Vector3 newPosition)
        {
            Position = newPosition;

            SourceElement.transform.position = Position;

            UpdateCachedPosition();
        }

        public void SetAnimatedPosition(Vector3 newPosition)
        {
            Position = newPosition;
            SourceElement.transform.position = Position;
            UpdateCachedPosition();
        }

        public void Rotate(float angle)
        {
            SourceElement.transform.Rotate(Vector3.up * angle, Space.World);
        }

        public void AimTowards(Vector3 direction)
        {
            SourceElement.transform.forward = direction;
        }

        /// <summary>
        /// Snaps each axis to the nearest half unit, so x 1.3 becomes 1.5 and 1.2 becomes 1.0.
        /// Mathf.Round sends exact halves to the even value, so 0.25 becomes 0.
        /// </summary>
        public void Center()
        {
            var nodePosition = SourceElement.transform.position;
            nodePosition.x = Mathf.Round(nodePosition.x * 2.0f) / 2.0f;
            nodePosition.y = Mathf.Round(nodePosition.y * 2.0f) / 2.0f;
            nodePosition.z = Mathf.Round(nodePosition.z * 2.0f) / 2.0f;
            if (SourceElement is IMovable movable)
            {
                movable.Momentum = nodePosition - Position;
            }
            TeleportNode(nodePosition);
        }

        /// <summary>
        /// When SourceElement tests false, the raw position is kept and the surface point equals
        /// Position.
        /// </summary>
        private void UpdateCachedPosition()
        {
            if(SourceElement)
            {
                cachedPosition = new Vector3(position.x, SourceElement.SurfaceHeight, position.z);
			}
            else
            {
                cachedPosition = position;
            }
        }
    }
}
