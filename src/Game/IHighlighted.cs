/*
 * Element owning a highlight controller that can be switched active or inactive.
 */
namespace Game
{
    public interface IHighlighted : IPuzzleObjectProperty 
    {
        IHighlightController Highlight { get; }
        void SetHighlightActive();
        void SetHighlightInactive();
    }
}
