/*
 * Meltable element that is melted by a given node and reports whether it is molten.
 */
namespace Game
{
    public interface IMeltable : IPuzzleObjectProperty
    {
        bool IsMolten { get; }
        void Melt(Node melter);
    }
}
