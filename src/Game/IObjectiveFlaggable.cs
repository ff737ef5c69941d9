/*
 * Element that reports whether it is flagged for an objective.
 */
namespace Game
{
    public interface IObjectiveFlaggable : IPuzzleObjectProperty
    {
        bool FlaggedForObjective { get; }
    }
}
