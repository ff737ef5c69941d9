/*
 * Keeps the objects that implement at least one frame-callback interface, and is subscribed to the
 * UnityCallbackService's four events only while it holds a member. Each event calls the matching
 * method on the held objects of that type, in injection order. Clone makes an empty module on the
 * same service, so members are not carried over.
 */
using System.Collections.Generic;
using System.Linq;
using Fenralor.Utils.Injection;

namespace Fenralor.Utils.NodeRuntime
{
    /// <summary>
    /// Calls the IUpdatable, ILateUpdatable, IFixedUpdatable and IOnGUI members of the objects injected
    /// into it, from the engine's frame callbacks, until they are removed.
    /// </summary>
    public class CallbackModule : IInjectorModule
    {
        private readonly UnityCallbackService callbackService;
        private readonly List<object> members = new List<object>();

        public CallbackModule(UnityCallbackService callbackService)
        {
            this.callbackService = callbackService;
        }

        public void Inject(object o)
        {
            // Other objects and repeats are ignored, so each member is called at most once per
            // event.
            if (!(o is IUpdatable || o is ILateUpdatable || o is IFixedUpdatable || o is IOnGUI) || members.Contains(o))
            {
                return;
            }
            // Subscribing only on the first member keeps one set of handlers on the service,
            // however many members there are.
            if (members.Count == 0)
            {
                Subscribe(true);
            }
            members.Add(o);
        }

        public void Remove(object o)
        {
            // Only a removal that empties the list unsubscribes; removing an object not held
            // changes nothing.
            if (members.Remove(o) && members.Count == 0)
            {
                Subscribe(false);
            }
        }

        public string Log()
        {
            return "CallbackModule: " + string.Join(", ", members.Select(member => member.GetType().Name));
        }

        public IInjectorModule Clone()
        {
            return new CallbackModule(callbackService);
        }

        public void Dispose()
        {
            // Unsubscribes only when members exist, the one case in which Inject subscribed.
            if (members.Count > 0)
            {
                Subscribe(false);
            }
            members.Clear();
        }

        private void Subscribe(bool subscribe)
        {
            if (subscribe)
            {
                callbackService.UpdateEvent += OnUpdate;
                callbackService.LateUpdateEvent += OnLateUpdate;
                callbackService.FixedUpdateEvent += OnFixedUpdate;
                callbackService.GUIEvent += OnGUI;
            }
            else
            {
                callbackService.UpdateEvent -= OnUpdate;
                callbackService.LateUpdateEvent -= OnLateUpdate;
                callbackService.FixedUpdateEvent -= OnFixedUpdate;
                callbackService.GUIEvent -= OnGUI;
            }
        }

        private void OnUpdate()
        {
            Call<IUpdatable>(member => member.Update());
        }

        private void OnLateUpdate()
        {
            Call<ILateUpdatable>(member => member.LateUpdate());
        }

        private void OnFixedUpdate()
        {
            Call<IFixedUpdatable>(member => member.FixedUpdate());
        }

        private void OnGUI()
        {
            Call<IOnGUI>(member => member.OnGUI());
        }

        /// <summary>
        /// A member removed by an earlier call of the same round is skipped.
        /// </summary>
        private void Call<T>(System.Action<T> call)
        {
            // The snapshot lets a call inject or remove members without breaking the loop; members
            // added during a round are first called on the next one.
            foreach (T member in members.OfType<T>().ToList())
            {
                if (members.Contains(member))
                {
                    call(member);
                }
            }
        }
    }
}
