/*
 * Grid distance constants in world units. The derived limits add CELL_MARGIN as a tolerance, and
 * squared forms are precomputed for comparing against squared lengths.
 */
using UnityEngine;

namespace Game
{
    public static class DistanceConstants
    {
        public const float CELL_MARGIN = 0.1f;
        public const float CELL_DISTANCE = 1f;
        public const float CELL_HEIGHT = 1f;
        public const float CLIMBABLE_HEIGHT = 0.5f;
        public const float FLOATING_OBJECT_CLEARANCE = 0.05f;
        /// <summary>
        /// 1 + 0.1 gives 1.1.
        /// </summary>
        public const float MAX_DISTANCE = CELL_DISTANCE + CELL_MARGIN;
        public const float MAX_CLIMB_HEIGHT = CLIMBABLE_HEIGHT + CELL_MARGIN;
        /// <summary>
        /// 1.1 squared is 1.21, so SQR_HALF_DISTANCE below is 0.605.
        /// </summary>
        public const float SQR_MAX_DISTANCE = MAX_DISTANCE* MAX_DISTANCE;
        public const float SQR_HALF_DISTANCE = SQR_MAX_DISTANCE / 2f;
        public const float SQR_CELL_MARGIN = CELL_MARGIN * CELL_MARGIN;
    }
}
