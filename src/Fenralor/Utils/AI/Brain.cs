namespace Fenralor.Utils.AI
{
    /// <summary>
    /// An actor's decision making, handed out by its components.
    /// </summary>
    public class Brain
    {
    }
}
