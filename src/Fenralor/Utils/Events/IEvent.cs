namespace Fenralor.Utils.Events
{
    /// <summary>
    /// Marks a class that can be raised on an IEventDispatcher.
    /// </summary>
    public interface IEvent
    {
    }
}
