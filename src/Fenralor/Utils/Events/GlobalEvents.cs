using System;
using Fenralor.Utils.Services;

namespace Fenralor.Utils.Events
{
    /// <summary>
    /// The application-wide event channel, handed out by the service locator.
    /// </summary>
    public class GlobalEvents : IEventDispatcher, IService
    {
        // Made on first use: the locator builds this service without running its constructor.
        private EventDispatcher dispatcher;

        private EventDispatcher Dispatcher
        {
            get { return dispatcher ?? (dispatcher = new EventDispatcher("GlobalEvents")); }
        }

        public string Name
        {
            get { return Dispatcher.Name; }
        }

        public void SubscribeToAnyEvent(Action<object> handler)
        {
            Dispatcher.SubscribeToAnyEvent(handler);
        }

        public void UnsubscribeToAnyEvent(Action<object> handler)
        {
            Dispatcher.UnsubscribeToAnyEvent(handler);
        }

        public void Subscribe<T>(Action<T> handler) where T : IEvent
        {
            Dispatcher.Subscribe(handler);
        }

        public void Unsubscribe<T>(Action<T> handler) where T : IEvent
        {
            Dispatcher.Unsubscribe(handler);
        }

        public void SubscribeToType(Type type, Action handler)
        {
            Dispatcher.SubscribeToType(type, handler);
        }

        public void UnsubscribeToType(Type type, Action handler)
        {
            Dispatcher.UnsubscribeToType(type, handler);
        }

        public void Invoke<T>(T eventObject) where T : IEvent
        {
            Dispatcher.Invoke(eventObject);
        }

        public void Invoke(Type type, object eventObject)
        {
            Dispatcher.Invoke(type, eventObject);
        }

        public void Dispose()
        {
            Dispatcher.Dispose();
        }
    }
}
