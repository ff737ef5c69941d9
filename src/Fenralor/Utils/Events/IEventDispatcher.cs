/*
 * A named, disposable event hub. Handlers subscribe to one event type, to a type given as a Type
 * object, or to every event. Events are then invoked either generically or by Type.
 */
using System;

namespace Fenralor.Utils.Events
{
	public interface IEventDispatcher : IDisposable
    {
		string Name { get; }

        void SubscribeToAnyEvent(Action<object> handler);
        void UnsubscribeToAnyEvent(Action<object> handler);
        void Subscribe<T>(Action<T> handler) where T : IEvent;
        void Unsubscribe<T>(Action<T> handler) where T : IEvent;
        void SubscribeToType(Type type, Action handler);
        void UnsubscribeToType(Type type, Action handler);
        void Invoke<T>(T eventObject) where T : IEvent;
        void Invoke(Type type, object eventObject);
    }
}
