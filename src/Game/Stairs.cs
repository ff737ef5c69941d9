/*
 * Puzzle element for stairs whose surface height and facing come from a serialized surface point
 * transform. It is always walkable, linkable and blocking, and it reports a fixed priority of 10.
 */
using UnityEngine;

namespace Game
{
    public class Stairs : PuzzleElement, ISurfaceIdentifiable, IPuzzleObjectProperty
    {
        [SerializeField]
        private Transform surfacePoint;

        [SerializeField]
        private SurfaceIdentifiers surfaceType;

        [SerializeField]
        private Transform pipTransform;

        public override int Priority
        {
            get { return 10; }
        }

        public SurfaceIdentifiers SurfaceIdentifier
        {
            get { return surfaceType; }
        }

        public override Transform PipTransform
        {
            get { return pipTransform; }
        }

        /// <summary>
        /// WorldDirection and SurfaceForward both return the surface point's forward axis.
        /// </summary>
        public Vector3 WorldDirection
        {
            get { return surfacePoint.forward; }
        }

        /// <summary>
        /// IsWalkable is always true, so stairs are always linkable.
        /// </summary>
        public override bool IsLinkable
        {
            get { return IsWalkable; }
        }

        public override bool IsBlocking
        {
            get { return true; }
        }

        public override float SurfaceHeight
        {
            get
            {
                // The height is the surface point's world y, not the element's base position.
                return surfacePoint.position.y;
            }
        }

        public Vector3 SurfaceForward
        {
            get { return surfacePoint.forward; }
        }

        public bool IsWalkable
        {
            get { return true; }
        }
    }
}
