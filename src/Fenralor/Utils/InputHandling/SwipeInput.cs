namespace Fenralor.Utils.InputHandling
{
    public static class SwipeInput
    {
        /// <summary>
        /// A touch that never leaves this many screen pixels from where it began is a tap.
        /// </summary>
        public static float maximumPixelsForTap = 20f;
    }
}
