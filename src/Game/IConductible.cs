namespace Game
{
    /// <summary>
    /// Metal that lightning which has lost its anchor attaches to and then follows.
    /// </summary>
    public interface IConductible : IPuzzleObjectProperty
    {
    }
}
