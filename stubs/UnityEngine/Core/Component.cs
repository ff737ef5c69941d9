// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour: the engine can't run here; plain implementation for the project's scripts.
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>A part of a GameObject. Its name is the GameObject's.</summary>
    public class Component : Object
    {
        internal bool awoken;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject?.transform;

        public override string name { get => gameObject != null ? gameObject.name : base.name; set { if (gameObject != null) gameObject.name = value; else base.name = value; } }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        /// <summary>The first T on this GameObject or a parent (active GameObjects only).</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent(typeof(T)) is Component c) return (T)(object)c;
            return default;
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObject.SendMessage(methodName, value, options);

        // The GameObject became active in the hierarchy: Awake the first time, then OnEnable if enabled.
        internal virtual void OnHierarchyActivated()
        {
            if (isDestroyed || awoken || !gameObject.activeInHierarchy) return;
            awoken = true;
            Messages.Send(this, "Awake");
        }

        internal virtual void OnHierarchyDeactivated() { }
    }

    /// <summary>
    /// A component that can be enabled and disabled. Any Behaviour (the project's scripts, and engine
    /// stand-ins that need a tick) gets the frame loop's messages: Awake, OnEnable, Start, FixedUpdate,
    /// Update, LateUpdate, OnDisable, OnDestroy.
    /// </summary>
    public class Behaviour : Component
    {
        bool enabledFlag = true;
        internal bool onEnableSent;
        internal bool started;

        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (!awoken || isDestroyed || gameObject == null || !gameObject.activeInHierarchy) return;
                if (value) SendEnable(); else SendDisable();
            }
        }

        public bool isActiveAndEnabled => enabledFlag && onEnableSent;

        internal void SetEnabledSilently(bool value) { enabledFlag = value; }

        internal override void OnHierarchyActivated()
        {
            base.OnHierarchyActivated();
            if (awoken && enabledFlag && !isDestroyed && gameObject.activeInHierarchy) SendEnable();
        }

        internal override void OnHierarchyDeactivated()
        {
            if (onEnableSent) SendDisable();
            if (this is MonoBehaviour mb) EngineLoop.StopCoroutines(mb, null);
        }

        internal void SendEnable()
        {
            if (onEnableSent) return;
            onEnableSent = true;
            EngineLoop.MarkStartPending(this);
            Messages.Send(this, "OnEnable");
        }

        internal void SendDisable()
        {
            if (!onEnableSent) return;
            onEnableSent = false;
            Messages.Send(this, "OnDisable");
        }
    }

    /// <summary>
    /// The base of the project's scripts. The frame loop sends Awake, OnEnable, Start, FixedUpdate,
    /// Update, LateUpdate, OnDisable and OnDestroy, found by name at any access level.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine up to its first yield now, then resumes it each frame after Update.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            return EngineLoop.StartCoroutine(this, routine, null);
        }

        /// <summary>Starts the coroutine method of this name (no parameters) on this script.</summary>
        public Coroutine StartCoroutine(string methodName)
        {
            IEnumerator routine = Messages.Invoke(this, methodName) as IEnumerator;
            if (routine == null) { Debug.LogError($"Coroutine '{methodName}' couldn't be started!"); return null; }
            return EngineLoop.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine) => EngineLoop.StopCoroutines(this, c => c.root == routine);
        public void StopCoroutine(Coroutine routine) => EngineLoop.StopCoroutines(this, c => c == routine);
        public void StopCoroutine(string methodName) => EngineLoop.StopCoroutines(this, c => c.methodName == methodName);
        public void StopAllCoroutines() => EngineLoop.StopCoroutines(this, null);
    }
}
