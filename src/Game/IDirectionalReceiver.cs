/*
 * ColorID-keyed receiver that applies a direction command, returning an IAnimator, and checks
 * whether a direction is blocked in the level graph.
 */
namespace Game
{
    public interface IDirectionalReceiver : IPuzzleObjectProperty
    {
        ColorID ID { get; }
        IAnimator ApplyCommand(DirectionCommand direction);
        bool IsDirectionBlocked(LevelGraph graph, DirectionCommand direction);
    }
}
