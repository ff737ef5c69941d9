/*
 * Sets the highlight to one of the HighlightLevel values.
 */
namespace Game
{
    public interface IHighlightController
    {
        void SetHighlightLevel(HighlightLevel level);
    }
}
