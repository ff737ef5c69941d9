/*
 * An edge between two nodes, with a direction that says which end it can be taken from, plus the
 * padded boxes used for linkability and blocking tests. Bounds is built on first read unless a
 * constructor supplied it.
 */
using UnityEngine;

namespace Game
{
    public class Link
    {
        public enum Direction
        {
            Bidirectional,
            AtoB,
            BtoA

        }

        private Bounds bounds;
        /// <summary>
        /// Stays true until a box exists; the lazy getter then builds one from the nodes' surface
        /// positions at that moment.
        /// </summary>
        private bool boundsNull = true;
        public readonly Node NodeA;
        public readonly Node NodeB;
        public Direction direction;

        public Link(Node nodeA, Node nodeB, Direction direction)
        {
            NodeA = nodeA;
            NodeB = nodeB;
            this.direction = direction;
        }

        public Link(Bounds bounds, Node nodeA, Node nodeB, Direction direction)
        {
            NodeA = nodeA;
            NodeB = nodeB;
            this.direction = direction;
            this.bounds = bounds;

            boundsNull = false;
        }

        public Bounds Bounds
        {
            get
            {
                if (boundsNull)
                {
                    boundsNull = false;
                    bounds = CreateTallBounds(NodeA, NodeB);
                }
                return bounds;
            }
        }

        /// <summary>
        /// Returns true when two one-way directions conflict. Example: AtoB merged with BtoA
        /// returns true and keeps AtoB; Bidirectional merged with BtoA becomes BtoA; AtoB merged
        /// with Bidirectional stays AtoB.
        /// </summary>
        public bool MergeDirection(Direction newDirection)
        {
            if (direction == Direction.Bidirectional)
            {
                direction = newDirection;
                return false;
            }

            if (newDirection != Direction.Bidirectional && newDirection != direction)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Any node other than NodeA, including one that is not on the link, yields NodeA.
        /// </summary>
        public Node Other(Node n)
        {
            if (NodeA == n)
            {
                return NodeB;
            }
            return NodeA;
        }

        /// <summary>
        /// A cube 1.21 on each side around the surface point, stretched to 5.21 tall while its
        /// centre stays in place.
        /// </summary>
        public static Bounds CreateTallBounds(Node node)
        {
            var linkabilityBounds = new Bounds(node.SurfacePosition, Vector3.one * 1.21f);
            linkabilityBounds.size += Vector3.up * 4;
            return linkabilityBounds;
        }

        /// <summary>
        /// Spans both surface points, then grows by 0.6 on every axis and by 1.3 more vertically
        /// around the same centre. Example: surfaces at (0,0,0) and (1,0,0) give a box of 1.6 by
        /// 1.9 by 0.6.
        /// </summary>
        public static Bounds CreateTallBounds(Node nodeA, Node nodeB)
        {
            var linkabilityBounds = new Bounds(nodeA.SurfacePosition, Vector3.zero);
            linkabilityBounds.Encapsulate(nodeB.SurfacePosition);
            linkabilityBounds.size += Vector3.one * 0.6f + Vector3.up * 1.3f;
            return linkabilityBounds;
        }
    }
}
