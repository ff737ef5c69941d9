// Host-side control of the engine stand-in (not Unity API): the engine can't run here, so the host steps its frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The frame loop. Each Step: time and input advance; pending scene loads asked for between
    /// frames happen; Start for scripts that have not started; FixedUpdate (once); Update; coroutines
    /// resume; LateUpdate; OnGUI; WaitForEndOfFrame coroutines; then destructions and scene loads asked
    /// for during the frame; then FrameEnded.
    /// </summary>
    public static class EngineLoop
    {
        static readonly List<GameObject> sceneObjects = new List<GameObject>();
        static readonly HashSet<GameObject> registered = new HashSet<GameObject>();
        static readonly List<Behaviour> startPending = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        static bool endOfFramePhase;

        /// <summary>Seconds of unscaled time per frame (default 1/60).</summary>
        public static float DeltaTime { get; set; } = 1f / 60f;

        /// <summary>True while a Step is running.</summary>
        public static bool InFrame { get; private set; }

        /// <summary>Raised at the very end of each Step.</summary>
        public static event Action FrameEnded;

        public static void Step(int frames)
        {
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            if (InFrame) throw new InvalidOperationException("EngineLoop.Step called from inside a frame.");
            InFrame = true;
            try
            {
                Time.BeginFrame(DeltaTime);
                Input.BeginFrame();
                MouseMessages.Send();
                SceneManager.ProcessPendingLoad();
                RunPendingStarts();
                CallOnLive("FixedUpdate");
                CallOnLive("Update");
                ResumeCoroutines();
                CallOnLive("LateUpdate");
                CallOnGUI();
                endOfFramePhase = true;
                ResumeCoroutines();
                endOfFramePhase = false;
                ProcessDestroyQueue();
                SceneManager.ProcessPendingLoad();
            }
            finally
            {
                endOfFramePhase = false;
                InFrame = false;
            }
            FrameEnded?.Invoke();
        }

        /// <summary>
        /// Destroys every object (DontDestroyOnLoad ones too) and clears the scene, pending scene loads,
        /// coroutines, Input, time, the Resources cache, the quit flag, the PlayerPrefs held in memory and the local social platform. Registered scene builders stay
        /// unless clearSceneBuilders is true.
        /// </summary>
        public static void Reset(bool clearSceneBuilders = false)
        {
            foreach (GameObject go in sceneObjects.ToArray())
                if (!go.isDestroyed && go.transform.parent == null) DestroyNow(go);
            sceneObjects.Clear();
            registered.Clear();
            startPending.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            SceneManager.Reset(clearSceneBuilders);
            Input.Reset();
            Time.Reset();
            Resources.ClearCache();
            Application.ResetQuit();
            PlayerPrefs.Unload();
            Social.Reset();
        }

        internal static void Register(GameObject go)
        {
            if (registered.Add(go)) sceneObjects.Add(go);
        }

        /// <summary>Live GameObjects in the scene (DontDestroyOnLoad ones included), in creation order.</summary>
        internal static GameObject[] SceneObjects() => sceneObjects.Where(g => !g.isDestroyed).ToArray();

        /// <summary>
        /// One OnGUI pass a frame, its Event.current made from the mouse: MouseDown, MouseDrag or MouseUp
        /// of the left button, else Repaint; positions in GUI coordinates (origin top-left).
        /// </summary>
        static void CallOnGUI()
        {
            EventType type = Input.GetMouseButtonDown(0) ? EventType.MouseDown : Input.GetMouseButtonUp(0) ? EventType.MouseUp
                : Input.GetMouseButton(0) ? EventType.MouseDrag : EventType.Repaint;
            Event.current = new Event { type = type, mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y) };
            GUI.Shown.Clear();
            CallOnLive("OnGUI");
            GUI.LastShown = GUI.Shown.ToArray();
        }

        /// <summary>The first live, active GameObject of that name in the scene, or null: for the host.</summary>
        public static GameObject Find(string name) => SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        /// <summary>Every live, active GameObject in the scene: for the host.</summary>
        public static GameObject[] FindAll() => SceneObjects().Where(g => g.activeInHierarchy).ToArray();

        internal static void MarkStartPending(Behaviour b)
        {
            if (!b.started) startPending.Add(b);
        }

        // Every started Behaviour that has the message (scripts, and engine stand-ins that tick themselves).
        static Behaviour[] LiveBehaviours(string message)
        {
            var list = new List<Behaviour>();
            foreach (GameObject go in SceneObjects())
                foreach (Component c in go.components)
                    if (c is Behaviour b && b.started && Messages.Has(b, message)) list.Add(b);
            return list.ToArray();
        }

        internal static void SendToActive(string message)
        {
            foreach (GameObject go in SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is Behaviour && !c.isDestroyed) Messages.Send(c, message);
        }

        static void CallOnLive(string message)
        {
            foreach (Behaviour b in LiveBehaviours(message))
                if (!b.isDestroyed && b.isActiveAndEnabled) Messages.Send(b, message);
        }

        static void RunPendingStarts()
        {
            while (startPending.Count > 0)
            {
                Behaviour[] batch = startPending.ToArray();
                startPending.Clear();
                foreach (Behaviour b in batch)
                {
                    if (b.started || b.isDestroyed || !b.isActiveAndEnabled) continue;
                    b.started = true;
                    if (Messages.Invoke(b, "Start") is IEnumerator routine && b is MonoBehaviour mb) StartCoroutine(mb, routine, null);
                }
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (owner.isDestroyed || owner.gameObject == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started: the GameObject '{owner.name}' is inactive.");
                return null;
            }
            var co = new Coroutine { owner = owner, root = routine, methodName = methodName };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.owner == (object)owner && (match == null || match(co))) { co.stopped = true; coroutines.Remove(co); }
        }

        // Runs the coroutine until it waits on something not yet done, or ends.
        static void Advance(Coroutine co)
        {
            while (!co.stopped)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.stopped = true; coroutines.Remove(co); return; }
                if (co.stopped) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count > 0) continue;
                    co.finished = true;
                    coroutines.Remove(co);
                    foreach (Coroutine w in co.waiters.ToArray()) { w.waitingOnChild = false; Advance(w); }
                    return;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (y is Coroutine child)
                {
                    if (child.finished) continue;
                    child.waiters.Add(co);
                    co.waitingOnChild = true;
                    co.waitingFor = child;
                    return;
                }
                co.waitingFor = y;
                co.resumeFrame = Time.frameCount + (y is WaitForEndOfFrame && !endOfFramePhase ? 0 : 1);
                if (y is WaitForSeconds w2) co.resumeTime = Time.time + w2.seconds;
                return;
            }
        }

        static void ResumeCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.stopped || co.finished || co.waitingOnChild) continue;
                if (co.owner.isDestroyed) { co.stopped = true; coroutines.Remove(co); continue; }
                if ((co.waitingFor is WaitForEndOfFrame) != endOfFramePhase) continue;
                if (Time.frameCount < co.resumeFrame) continue;
                if (co.waitingFor is WaitForSeconds && Time.time < co.resumeTime) continue;
                Advance(co);
            }
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (delay <= 0f) { if (obj.destroyPending) return; obj.destroyPending = true; }
            destroyQueue.Add((obj, delay <= 0f ? float.NegativeInfinity : Time.time + delay));
        }

        static void ProcessDestroyQueue()
        {
            var due = destroyQueue.Where(d => d.time <= Time.time).ToList();
            destroyQueue.RemoveAll(d => d.time <= Time.time);
            foreach (var d in due)
                if (!d.obj.isDestroyed) DestroyNow(d.obj);
        }

        /// <summary>Destroys now: OnDisable for enabled scripts, then OnDestroy for awoken ones; a GameObject takes its children with it.</summary>
        internal static void DestroyNow(Object obj)
        {
            switch (obj)
            {
                case GameObject go:
                    GameObject[] tree = go.SelfAndDescendants().ToArray();
                    foreach (GameObject g in tree)
                        foreach (Component c in g.components.ToArray())
                            if (c is Behaviour b) { b.SendDisable(); if (b is MonoBehaviour mb) StopCoroutines(mb, null); }
                    foreach (GameObject g in tree)
                        foreach (Component c in g.components.ToArray())
                            if (c.awoken && !c.isDestroyed) Messages.Send(c, "OnDestroy");
                    go.transform.parent?.children.Remove(go.transform);
                    foreach (GameObject g in tree)
                    {
                        foreach (Component c in g.components) c.isDestroyed = true;
                        g.isDestroyed = true;
                        if (registered.Remove(g)) sceneObjects.Remove(g);
                    }
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component comp:
                    if (comp is Behaviour beh) { beh.SendDisable(); if (beh is MonoBehaviour m) StopCoroutines(m, null); }
                    if (comp.awoken) Messages.Send(comp, "OnDestroy");
                    comp.isDestroyed = true;
                    comp.gameObject?.components.Remove(comp);
                    break;
                case ScriptableObject so:
                    Messages.Send(so, "OnDisable");
                    Messages.Send(so, "OnDestroy");
                    so.isDestroyed = true;
                    break;
                default:
                    obj.isDestroyed = true;
                    break;
            }
        }
    }
}
