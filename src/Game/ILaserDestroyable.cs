namespace Game
{
    /// <summary>
    /// Broken by a laser beam that reaches it; the breaker is the laser's node.
    /// </summary>
    public interface ILaserDestroyable : IPuzzleObjectProperty
    {
        void Break(Node breaker);
    }
}
