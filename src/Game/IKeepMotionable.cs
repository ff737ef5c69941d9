namespace Game
{
    /// <summary>
    /// Marks a movable that keeps its momentum after a push or pull, as on ice, until something
    /// stops it.
    /// </summary>
    public interface IKeepMotionable : IPuzzleObjectProperty
    {
    }
}
