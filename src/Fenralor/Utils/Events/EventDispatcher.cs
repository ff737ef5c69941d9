/*
 * Keeps three handler sets: per-type handlers that take the event, per-type handlers that take
 * nothing, and handlers for every event. Invoke calls them in that order and looks the type up
 * exactly, so a handler subscribed to a base event type is not called for a derived event.
 * Any-event handlers still see all events. Each list is copied before its loop, so a handler may
 * subscribe or unsubscribe mid-dispatch without breaking the iteration.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Fenralor.Utils.Events
{
    /// <summary>
    /// Routes each raised event to the handlers of its type, to the argument-less handlers of its type and
    /// to the any-event handlers. Handlers added or removed while an event is dispatched take effect from
    /// the next event on.
    /// </summary>
    public class EventDispatcher : IEventDispatcher
    {
        /// <summary>
        /// Stored as Delegate so that handlers of many Action&lt;T&gt; types can share one
        /// dictionary; for the same reason they are called through DynamicInvoke.
        /// </summary>
        private readonly Dictionary<Type, List<Delegate>> typedHandlers = new Dictionary<Type, List<Delegate>>();
        private readonly Dictionary<Type, List<Action>> typeHandlers = new Dictionary<Type, List<Action>>();
        private readonly List<Action<object>> anyEventHandlers = new List<Action<object>>();

        public EventDispatcher(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public void SubscribeToAnyEvent(Action<object> handler)
        {
            anyEventHandlers.Add(handler);
        }

        public void UnsubscribeToAnyEvent(Action<object> handler)
        {
            anyEventHandlers.Remove(handler);
        }

        public void Subscribe<T>(Action<T> handler) where T : IEvent
        {
            Add(typedHandlers, typeof(T), handler);
        }

        public void Unsubscribe<T>(Action<T> handler) where T : IEvent
        {
            Remove(typedHandlers, typeof(T), handler);
        }

        public void SubscribeToType(Type type, Action handler)
        {
            Add(typeHandlers, type, handler);
        }

        public void UnsubscribeToType(Type type, Action handler)
        {
            Remove(typeHandlers, type, handler);
        }

        public void Invoke<T>(T eventObject) where T : IEvent
        {
            // The runtime type picks the handlers, so Invoke<IEvent>(new CutsceneStartEvent(...))
            // reaches CutsceneStartEvent subscribers; only a null event falls back to T.
            Invoke(eventObject == null ? typeof(T) : eventObject.GetType(), eventObject);
        }

        public void Invoke(Type type, object eventObject)
        {
            List<Delegate> typed;
            if (typedHandlers.TryGetValue(type, out typed))
            {
                foreach (Delegate handler in typed.ToArray())
                {
                    try
                    {
                        // DynamicInvoke wraps a handler's exception in TargetInvocationException,
                        // and rethrowing the inner one keeps its original stack trace. Such an
                        // exception leaves the remaining handlers of this event uncalled.
                        handler.DynamicInvoke(eventObject);
                    }
                    catch (TargetInvocationException e)
                    {
                        ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                }
            }
            List<Action> argumentless;
            if (typeHandlers.TryGetValue(type, out argumentless))
            {
                foreach (Action handler in argumentless.ToArray())
                {
                    handler();
                }
            }
            foreach (Action<object> handler in anyEventHandlers.ToArray())
            {
                handler(eventObject);
            }
        }

        public void Dispose()
        {
            // Drops every subscription of all three kinds; Add recreates lists on demand, so the
            // dispatcher still works afterward.
            typedHandlers.Clear();
            typeHandlers.Clear();
            anyEventHandlers.Clear();
        }

        private static void Add<THandler>(Dictionary<Type, List<THandler>> handlers, Type type, THandler handler)
        {
            List<THandler> list;
            if (!handlers.TryGetValue(type, out list))
            {
                handlers[type] = list = new List<THandler>();
            }
            // Duplicates are kept, so a handler subscribed twice is called twice and needs two
            // removals.
            list.Add(handler);
        }

        private static void Remove<THandler>(Dictionary<Type, List<THandler>> handlers, Type type, THandler handler)
        {
            List<THandler> list;
            if (handlers.TryGetValue(type, out list))
            {
                // An emptied list stays in the dictionary; removing a handler that was never added
                // does nothing.
                list.Remove(handler);
            }
        }
    }
}
