namespace Game
{
    /// <summary>
    /// Marker for the properties a puzzle element can have; rules and graph queries look elements
    /// up by these interfaces.
    /// </summary>
    public interface IPuzzleObjectProperty
    {
    }
}
