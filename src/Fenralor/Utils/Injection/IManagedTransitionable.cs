namespace Fenralor.Utils.Injection
{
    /// <summary>
    /// A transitionable whose intro and outro a TransitionableModule runs together with the others of
    /// its group.
    /// </summary>
    public interface IManagedTransitionable : ITransitionable, ITransitionableBase
    {
    }
}
