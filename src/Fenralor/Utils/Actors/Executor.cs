namespace Fenralor.Utils.Actors
{
    /// <summary>
    /// A part of an actor that carries out what it is told; looked up by type on the actor's components.
    /// </summary>
    public abstract class Executor
    {
    }
}
