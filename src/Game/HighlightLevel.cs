/*
 * Highlight intensities, with Full at 0, Medium at 1 and Off at 2.
 */
namespace Game
{
    public enum HighlightLevel
    {
        Full=0,
        Medium,
        Off,
    }
}
