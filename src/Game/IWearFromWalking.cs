/*
 * Breakable element with a current wear state; Wear takes the hitting node and returns a bool.
 */
namespace Game
{
    public interface IWearFromWalking : IBreakable, IPuzzleObjectProperty
    {
        int CurrentState { get; }
        bool Wear(Node hitter);
    }
}
