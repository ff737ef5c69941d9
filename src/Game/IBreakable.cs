/*
 * Breakable element that is broken by a given node and reports its state.
 */
namespace Game
{
    public interface IBreakable : IPuzzleObjectProperty
    {
        bool IsBroken { get; }
        void Break(Node breaker);
    }
}
