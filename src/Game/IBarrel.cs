namespace Game
{
    /// <summary>
    /// Marks a pushable that rolls: it is kicked rather than pushed, and its stored angle is
    /// applied when it stops sliding.
    /// </summary>
    public interface IBarrel : IPuzzleObjectProperty
    {
    }
}
