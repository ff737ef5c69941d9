// Stand-in for UnityEngine's GameObject: the engine can't run here; plain implementation for the project's scripts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    /// <summary>
    /// A node of the scene: a name, an active flag, a Transform and components. A GameObject made by
    /// "new" is in the scene at once; prefab assets (from Resources) are not, and only their
    /// Instantiate clones are.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal bool dontDestroyOnLoad;
        bool activeSelfFlag = true;
        Transform transformComponent;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            transformComponent = new Transform();
            Attach(transformComponent);
            if (!asset) EngineLoop.Register(this);
        }

        public Transform transform => transformComponent;
        public GameObject gameObject => this;
        public int layer { get; set; }
        public bool activeSelf => activeSelfFlag;

        /// <summary>Active itself and all its parents, and in the scene (prefab assets never are).</summary>
        public bool activeInHierarchy
        {
            get
            {
                if (isAsset || isDestroyed || !activeSelfFlag) return false;
                Transform p = transformComponent.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfFlag) return;
            bool before = activeInHierarchy;
            activeSelfFlag = value;
            HierarchyActiveChanged(before);
        }

        /// <summary>Sends Awake/OnEnable or OnDisable to this subtree when its active-in-hierarchy state changed.</summary>
        internal void HierarchyActiveChanged(bool before)
        {
            bool now = activeInHierarchy;
            if (before == now) return;
            if (now) Activate(); else Deactivate(true);
        }

        void Activate()
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray()) c.OnHierarchyActivated();
            foreach (Transform child in transformComponent.children.ToArray()) child.gameObject.Activate();
        }

        void Deactivate(bool changedHere)
        {
            if (!changedHere && !activeSelfFlag) return; // inactive on its own already: nothing below it was enabled
            foreach (Component c in components.ToArray()) c.OnHierarchyDeactivated();
            foreach (Transform child in transformComponent.children.ToArray()) child.gameObject.Deactivate(false);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds a component (and the ones its [RequireComponent] attributes name); Awake and OnEnable run now if the GameObject is active.</summary>
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (req.m_Type0 != null && GetComponent(req.m_Type0) == null && !req.m_Type0.IsAbstract) AddComponent(req.m_Type0);
            var c = (Component)Serializer.CreateInstance(componentType);
            if (c is Transform t)
            {
                // A Transform subclass (RectTransform) replaces the plain Transform, keeping its place and children.
                t.CopyPlacementFrom(transformComponent);
                components[components.IndexOf(transformComponent)] = t;
                t.gameObject = this;
                transformComponent = t;
                return t;
            }
            Attach(c);
            if (activeInHierarchy) c.OnHierarchyActivated();
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.isDestroyed) return c;
            return null;
        }

        public T GetComponentInChildren<T>() => (T)(object)FindInChildren(this, typeof(T), false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)FindInChildren(this, typeof(T), includeInactive);

        public T[] GetComponentsInChildren<T>() => CollectInChildren(typeof(T), false).Cast<T>().ToArray();

        internal static Component FindInChildren(GameObject go, Type type, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return null;
            Component c = go.GetComponent(type);
            if (c != null) return c;
            foreach (Transform child in go.transformComponent.children)
            {
                c = FindInChildren(child.gameObject, type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }

        internal List<Component> CollectInChildren(Type type, bool includeInactive, List<Component> into = null)
        {
            into ??= new List<Component>();
            if (!includeInactive && !activeInHierarchy) return into;
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.isDestroyed) into.Add(c);
            foreach (Transform child in transformComponent.children) child.gameObject.CollectInChildren(type, includeInactive, into);
            return into;
        }

        /// <summary>Calls the named method on every MonoBehaviour of this GameObject that has it.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour && c) received |= Messages.SendWithArgument(c, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {methodName} has no receiver!");
        }

        /// <summary>A GameObject with the renderer and collider components of a primitive shape, as far as the stand-in has them.</summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            string collider = type == PrimitiveType.Sphere ? "SphereCollider" : type == PrimitiveType.Cube ? "BoxCollider" : "MeshCollider";
            foreach (string typeName in new[] { "MeshFilter", "MeshRenderer", collider })
            {
                Type t = typeof(GameObject).Assembly.GetType("UnityEngine." + typeName);
                if (t != null && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) go.AddComponent(t);
            }
            return go;
        }

        // Clones this tree (not yet in the scene, no messages sent); map collects original -> clone.
        internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name, true) { layer = source.layer, activeSelfFlag = source.activeSelfFlag };
            map[source] = clone;
            Transform st = source.transformComponent;
            if (st.GetType() != typeof(Transform)) clone.AddComponent(st.GetType());
            clone.transformComponent.CopyPlacementFrom(st, false);
            map[st] = clone.transformComponent;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.isDestroyed) continue;
                var cc = (Component)Serializer.CreateInstance(c.GetType());
                clone.Attach(cc);
                map[c] = cc;
                if (c is Behaviour b) ((Behaviour)cc).SetEnabledSilently(b.enabled);
            }
            foreach (Transform child in st.children)
            {
                GameObject cg = CloneTree(child.gameObject, map);
                cg.transformComponent.AttachTo(clone.transformComponent);
            }
            return clone;
        }

        /// <summary>Puts a tree built as an asset into the scene, then sends Awake/OnEnable where active.</summary>
        internal void EnterScene()
        {
            void Mark(GameObject g)
            {
                g.isAsset = false;
                EngineLoop.Register(g);
                foreach (Transform c in g.transformComponent.children) Mark(c.gameObject);
            }
            Mark(this);
            Activate();
        }

        internal IEnumerable<GameObject> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform child in transformComponent.children.ToArray())
                foreach (GameObject g in child.gameObject.SelfAndDescendants()) yield return g;
        }
    }
}
