namespace Game
{
    /// <summary>
    /// A door driven by switches of its colour: open while on, and then it lets through what is
    /// behind it.
    /// </summary>
    public interface IDoor : ISwitchable, ILeak
    {
    }
}
