namespace Fenralor.Utils.Actors
{
    /// <summary>
    /// A part of an actor that holds what is known about it; looked up by type on the actor's components.
    /// </summary>
    public abstract class Info
    {
    }
}
