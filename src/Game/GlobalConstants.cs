namespace Game
{
    public static class GlobalConstants
    {
        /// <summary>
        /// Height of one level step in world units; cells are one unit wide.
        /// </summary>
        public const float Y_UNIT_SIZE = 1f;
    }
}
