/*
 * Movable, animated element that says whether the player moves forward.
 */
namespace Game
{
    public interface IPushable : IMovable, IAnimated
    {
        bool PlayerMovesForward { get; }
    }
}
