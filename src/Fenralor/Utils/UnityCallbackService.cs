/*
 * The constructor creates a GameObject that persists across scene loads and adds a private
 * MonoBehaviour pointing back at the service. Unity calls that behaviour's message methods, and
 * each one forwards to the matching event of the service. Events with no subscribers are skipped.
 * Every message reads the event's current value, so handlers can be added or removed at any time.
 * Each instance of the service makes its own host object.
 */
using System;
using UnityEngine;

namespace Fenralor.Utils
{
    /// <summary>
    /// Raises Unity's frame and application messages as events, from a hidden object that lives across
    /// scene loads.
    /// </summary>
    public class UnityCallbackService : ICallbackService
    {
        public event Action GUIEvent;
        public event Action<bool> ApplicationFocusEvent;
        public event Action<bool> ApplicationPauseEvent;
        public event Action ApplicationQuitEvent;
        public event Action RenderObjectEvent;
        public event Action DrawGizmosEvent;
        public event Action UpdateEvent;
        public event Action FixedUpdateEvent;
        public event Action LateUpdateEvent;

        /// <summary>
        /// Creates the object that receives the messages.
        /// </summary>
        public UnityCallbackService()
        {
            GameObject host = new GameObject("UnityCallbackService");
            UnityEngine.Object.DontDestroyOnLoad(host);
            // Every message handler dereferences this field, so the receiver depends on this
            // assignment.
            host.AddComponent<CallbackReceiver>().service = this;
        }

        private class CallbackReceiver : MonoBehaviour
        {
            public UnityCallbackService service;

            private void Update() { Raise(service.UpdateEvent); }
            private void FixedUpdate() { Raise(service.FixedUpdateEvent); }
            private void LateUpdate() { Raise(service.LateUpdateEvent); }
            private void OnGUI() { Raise(service.GUIEvent); }
            private void OnRenderObject() { Raise(service.RenderObjectEvent); }
            /// <summary>
            /// Unity calls OnDrawGizmos only in the editor, so DrawGizmosEvent does not fire in
            /// player builds.
            /// </summary>
            private void OnDrawGizmos() { Raise(service.DrawGizmosEvent); }
            private void OnApplicationQuit() { Raise(service.ApplicationQuitEvent); }

            private void OnApplicationFocus(bool focus)
            {
                if (service.ApplicationFocusEvent != null) service.ApplicationFocusEvent(focus);
            }

            private void OnApplicationPause(bool pause)
            {
                if (service.ApplicationPauseEvent != null) service.ApplicationPauseEvent(pause);
            }

            /// <summary>
            /// The delegate arrives as a copied parameter, so an unsubscribe between the check and
            /// the call cannot make it null.
            /// </summary>
            private static void Raise(Action callback)
            {
                if (callback != null) callback();
            }
        }
    }
}
