namespace Fenralor.Utils.Injection
{
    /// <summary>
    /// Something that plays in and out on request.
    /// </summary>
    public interface ITransitionable
    {
    }

    /// <summary>
    /// A transitionable whose intro and outro a TransitionableModule runs together with the others of
    /// its group.
    /// </summary>
    public interface IManagedTransitionable : ITransitionable, ITransitionableBase
    {
    }
}
