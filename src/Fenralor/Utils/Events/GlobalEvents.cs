/*
 * Wraps one EventDispatcher named "GlobalEvents" and passes each member straight to it. The
 * app-wide channel therefore orders, snapshots and rethrows exactly as EventDispatcher does, while
 * being obtainable as a service.
 */
using System;
using Fenralor.Utils.Services;

namespace Fenralor.Utils.Events
{
    /// <summary>
    /// The application-wide event channel, handed out by the service locator.
    /// </summary>
    public class GlobalEvents : IEventDispatcher, IService
    {
        /// <summary>
        /// One dispatcher per GlobalEvents instance; Name reports its name.
        /// </summary>
        private readonly EventDispatcher dispatcher = new EventDispatcher("GlobalEvents");

        public string Name
        {
            get { return dispatcher.Name; }
        }

        public void SubscribeToAnyEvent(Action<object> handler)
        {
            dispatcher.SubscribeToAnyEvent(handler);
        }

        public void UnsubscribeToAnyEvent(Action<object> handler)
        {
            dispatcher.UnsubscribeToAnyEvent(handler);
        }

        public void Subscribe<T>(Action<T> handler) where T : IEvent
        {
            dispatcher.Subscribe(handler);
        }

        public void Unsubscribe<T>(Action<T> handler) where T : IEvent
        {
            dispatcher.Unsubscribe(handler);
        }

        public void SubscribeToType(Type type, Action handler)
        {
            dispatcher.SubscribeToType(type, handler);
        }

        public void UnsubscribeToType(Type type, Action handler)
        {
            dispatcher.UnsubscribeToType(type, handler);
        }

        public void Invoke<T>(T eventObject) where T : IEvent
        {
            // Forwards generically, so the wrapped dispatcher still picks handlers by the event's
            // runtime type.
            dispatcher.Invoke(eventObject);
        }

        public void Invoke(Type type, object eventObject)
        {
            dispatcher.Invoke(type, eventObject);
        }

        public void Dispose()
        {
            // Clears the subscriptions of the whole application channel, not just those of one
            // caller.
            dispatcher.Dispose();
        }
    }
}
