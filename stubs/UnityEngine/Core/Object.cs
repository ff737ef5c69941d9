// Stand-in for UnityEngine's Object and ScriptableObject: the engine can't run here; plain implementation for the project's scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything the engine owns. Once destroyed it compares equal to null and converts to
    /// false, as the project's scripts expect ("if (box)").
    /// </summary>
    public class Object
    {
        static int nextId;
        int instanceId;
        string objectName;
        internal bool isDestroyed;
        internal bool destroyPending;
        /// <summary>The Resources path this asset was loaded from, if any (written back by JsonUtility.ToJson).</summary>
        internal string resourcePath;

        public virtual string name { get => objectName ?? ""; set => objectName = value; }

        public int GetInstanceID() => instanceId != 0 ? instanceId : (instanceId = ++nextId);

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.isDestroyed;

        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => GetInstanceID();
        public override string ToString() => $"{name} ({GetType().FullName})";

        /// <summary>Destroys the object at the end of the current frame (or t seconds of game time later).</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj)) return;
            EngineLoop.ScheduleDestroy(obj, t);
        }

        /// <summary>Destroys the object now.</summary>
        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            EngineLoop.DestroyNow(obj);
        }

        /// <summary>Keeps the object's root GameObject through scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (typeof(T) == typeof(GameObject)) return go as T;
                foreach (Component c in go.components)
                    if (c is T t && c && (!(c is Behaviour b) || b.enabled)) return t;
            }
            return null;
        }

        /// <summary>
        /// Clones a GameObject (or the GameObject of a Component, returning the clone's matching component)
        /// with its children and serialized fields, and puts the clone in the scene; clones other objects
        /// (ScriptableObjects, assets) by their serialized fields.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => (T)Clone(original, parent, position, rotation);

        static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null)
            {
                var copy = (Object)Serializer.CreateInstance(original.GetType());
                Serializer.CopyFields(original, copy, null);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject so) so.Initialize();
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = GameObject.CloneTree(sourceGo, map);
            clone.name = sourceGo.name + "(Clone)";
            Transform t = clone.transform, st = sourceGo.transform;
            if (parent != null) t.SetParent(parent, position.HasValue); // keeps the original's local placement under the parent
            else { t.localPosition = st.position; t.localRotation = st.rotation; t.localScale = st.lossyScale; }
            if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
            foreach (var pair in map)
                if (!(pair.Key is GameObject)) Serializer.CopyFields(pair.Key, pair.Value, map);
            clone.EnterScene();
            return map[original];
        }
    }

    /// <summary>A data asset. Awake and OnEnable run when it is created or loaded; OnDisable and OnDestroy when destroyed.</summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Serializer.CreateInstance(type);
            so.Initialize();
            return so;
        }

        internal void Initialize()
        {
            Messages.Send(this, "Awake");
            Messages.Send(this, "OnEnable");
        }
    }
}
