// Stand-in for UnityEngine's Resources and JsonUtility: the engine can't run here; assets are JSON files read by the stand-in's serializer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Loads assets from &lt;RootPath&gt;/&lt;path&gt;.json, once per path (the same instance each time).
    /// A ScriptableObject (or other data asset) gets its serialized fields from the JSON; a root
    /// "$type" names its class. A GameObject prefab file may give "name", "active", "layer",
    /// "localPosition", "localEulerAngles", "localScale", "components" (objects with "$type" and
    /// fields) and "children" (prefab objects). A prefab with no file is a blank placeholder
    /// (holding the asked-for component); other engine assets with no file (art, sound) are blank
    /// too; a missing ScriptableObject gives null. Prefabs are never in the scene: Instantiate them.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly HashSet<Object> placeholders = new HashSet<Object>();

        /// <summary>Host-side: the folder holding the assets (default: "Resources" next to the program).</summary>
        public static string RootPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            if (!cache.TryGetValue(path, out Object asset) && (asset = PrefabChild(path)) == null)
            {
                asset = LoadAsset(path, type);
                if (asset == null) return null;
            }
            if (type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type))
            {
                Component c = go.GetComponent(type);
                if (c == null && placeholders.Contains(go) && !type.IsAbstract) c = go.AddComponent(type);
                return c;
            }
            return null;
        }

        static Object LoadAsset(string path, Type type)
        {
            string file = Path.Combine(RootPath, path + ".json");
            string shortName = Path.GetFileName(path);
            bool prefabType = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            if (!File.Exists(file))
            {
                if (typeof(ScriptableObject).IsAssignableFrom(type) || (!prefabType && type.IsAbstract)) return null;
                Object blank = prefabType ? new GameObject(shortName, true) : (Object)Serializer.CreateInstance(type);
                blank.name = shortName;
                placeholders.Add(blank);
                return Remember(path, blank);
            }
            using JsonDocument doc = Serializer.Parse(File.ReadAllText(file));
            JsonElement root = doc.RootElement;
            Type assetType = root.TryGetProperty("$type", out JsonElement tn) ? Serializer.ResolveType(tn.GetString()) : type;
            if (prefabType && !typeof(ScriptableObject).IsAssignableFrom(assetType))
            {
                var go = new GameObject(shortName, true);
                Remember(path, go);
                var fields = new List<(Component, JsonElement)>();
                BuildPrefab(go, root, fields);
                // Fields are read once the whole prefab stands, so that they can refer to its children.
                foreach ((Component component, JsonElement c) in fields) Serializer.ReadInto(component, c);
                return go;
            }
            var obj = (Object)Serializer.CreateInstance(assetType);
            obj.name = shortName;
            Remember(path, obj);
            Serializer.ReadInto(obj, root);
            if (obj is ScriptableObject so) so.Initialize();
            return obj;
        }

        static Object Remember(string path, Object asset)
        {
            asset.resourcePath = path;
            return cache[path] = asset;
        }

        /// <summary>
        /// "prefab path/child/grandchild": a child object of a loaded prefab, by the names on its path.
        /// </summary>
        static Object PrefabChild(string path)
        {
            for (int cut = path.LastIndexOf('/'); cut > 0; cut = path.LastIndexOf('/', cut - 1))
            {
                if (!cache.TryGetValue(path.Substring(0, cut), out Object prefab) || !(prefab is GameObject go)) continue;
                Transform t = go.transform;
                foreach (string name in path.Substring(cut + 1).Split('/'))
                {
                    t = Enumerable.Range(0, t.childCount).Select(t.GetChild).FirstOrDefault(c => c.name == name);
                    if (t == null) return null;
                }
                return t.gameObject;
            }
            return null;
        }

        static void BuildPrefab(GameObject go, JsonElement e, List<(Component, JsonElement)> fields)
        {
            if (e.TryGetProperty("name", out JsonElement n)) go.name = n.GetString();
            if (e.TryGetProperty("active", out JsonElement a)) go.SetActive(a.GetBoolean());
            if (e.TryGetProperty("layer", out JsonElement l)) go.layer = l.GetInt32();
            Transform t = go.transform;
            if (e.TryGetProperty("localPosition", out JsonElement p)) t.localPosition = (Vector3)Serializer.ReadValue(p, typeof(Vector3), t.localPosition);
            if (e.TryGetProperty("localEulerAngles", out JsonElement r)) t.localEulerAngles = (Vector3)Serializer.ReadValue(r, typeof(Vector3), Vector3.zero);
            if (e.TryGetProperty("localScale", out JsonElement s)) t.localScale = (Vector3)Serializer.ReadValue(s, typeof(Vector3), t.localScale);
            if (e.TryGetProperty("components", out JsonElement comps))
                foreach (JsonElement c in comps.EnumerateArray())
                {
                    Type ct = Serializer.ResolveType(c.GetProperty("$type").GetString());
                    Component component = typeof(Transform).IsAssignableFrom(ct) && ct.IsInstanceOfType(go.transform) ? go.transform
                        : go.GetComponent(ct) is Component existing && existing.GetType() == ct ? existing : go.AddComponent(ct);
                    fields.Add((component, c));
                }
            if (e.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement c in children.EnumerateArray())
                {
                    var child = new GameObject("GameObject", true);
                    child.transform.AttachTo(go.transform);
                    BuildPrefab(child, c, fields);
                }
        }

        internal static void ClearCache()
        {
            cache.Clear();
            placeholders.Clear();
        }
    }

    /// <summary>JSON of an object's serialized fields (see Resources for the format).</summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) => obj == null ? "" : Serializer.Write(obj, prettyPrint);

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrWhiteSpace(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            using JsonDocument doc = Serializer.Parse(json);
            return Serializer.ReadValue(doc.RootElement, type, null);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrWhiteSpace(json)) return;
            using JsonDocument doc = Serializer.Parse(json);
            Serializer.ReadInto(objectToOverwrite, doc.RootElement);
        }
    }
}
