namespace Fenralor.Utils.Curves
{
    public static class LineUtils
    {
        /// <summary>
        /// A straight line, searched against a curve.
        /// </summary>
        public struct Line
        {
        }
    }
}
