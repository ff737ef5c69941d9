// Stand-in for the engine's serializer (used by Resources, JsonUtility and Instantiate): the engine can't run here; reflection over serialized fields and System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using UnityEngine.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Serialized fields are the instance fields that are public or marked [SerializeField] (inherited
    /// ones too), not readonly, not [NonSerialized]. Values: primitives, strings, enums (by name or
    /// number), structs, [Serializable] classes, arrays and List&lt;T&gt; of these, and UnityEngine.Object
    /// references (written as their Resources path). A JSON object with "$type" creates that type
    /// (full or short name), so fields and lists of a base class or interface can hold subclasses.
    /// </summary>
    internal static class Serializer
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

        internal static object CreateInstance(Type type)
        {
            try { return Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(type); }
        }

        internal static FieldInfo[] Fields(Type type)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out FieldInfo[] cached)) return cached;
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    list.InsertRange(0, t.GetFields(Declared).Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
                        && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Stored(f.FieldType)));
                return fieldCache[type] = list.ToArray();
            }
        }

        // Whether a field of this type is serialized: values, [Serializable] types, engine objects, lists and
        // arrays of these, and abstract types or interfaces (filled through "$type"). Not delegates, nor
        // framework classes other than List<T>.
        static bool Stored(Type t)
        {
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer) return false;
            // Arrays and lists count as serialized here at any depth, so jagged arrays and lists
            // of lists are stored; Unity's serializer skips fields of those types.
            if (t.IsArray) return Stored(t.GetElementType());
            if (IsList(t)) return Stored(t.GetGenericArguments()[0]);
            // decimal is stored here, though Unity's serializer does not store decimal fields.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || typeof(Object).IsAssignableFrom(t)) return true;
            if ((t.Namespace ?? "").StartsWith("System", StringComparison.Ordinal)) return false;
            // Fields of an interface or abstract type are stored here and filled through "$type";
            // Unity's serializer skips such fields unless they carry [SerializeReference].
            return IsSerializableType(t) || t.IsInterface || t.IsAbstract;
        }

        static bool IsSerializableType(Type t) => t.IsDefined(typeof(SerializableAttribute), false);

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        internal static Type ResolveType(string name)
        {
            lock (typeCache)
            {
                if (typeCache.TryGetValue(name, out Type found)) return found;
                found = Type.GetType(name);
                if (found == null)
                {
                    // A full name (nested classes with '.' or '+') first, then a short name, over every loaded assembly.
                    string dotted = name.Replace('+', '.');
                    Type[] all = AppDomain.CurrentDomain.GetAssemblies().SelectMany(Types).ToArray();
                    found = all.FirstOrDefault(t => t.FullName != null && t.FullName.Replace('+', '.') == dotted)
                            ?? all.FirstOrDefault(t => t.Name == name);
                }
                if (found == null) throw new ArgumentException($"Unknown type '{name}' in JSON \"$type\".");
                return typeCache[name] = found;
            }
        }

        static IEnumerable<Type> Types(Assembly a)
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        // ---- copying (Instantiate) ----

        /// <summary>Copies serialized fields, deep-copying lists, arrays and serializable classes; references to objects in map are redirected to their clones.</summary>
        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, CloneValue(f.GetValue(from), map));
        }

        static object CloneValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map != null && map.TryGetValue(o, out Object c) ? c : o;
                case string _: return v;
                case Array a:
                    Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) copy.SetValue(CloneValue(a.GetValue(i), map), i);
                    return copy;
            }
            Type t = v.GetType();
            if (t.IsValueType) return v;
            if (IsList(t))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) list.Add(CloneValue(item, map));
                return list;
            }
            if (!IsSerializableType(t) || !Stored(t)) return v;
            object clone = CreateInstance(t);
            CopyFields(v, clone, map);
            return clone;
        }

        // ---- reading JSON ----

        internal static JsonDocument Parse(string json)
            => JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });

        /// <summary>Sets each serialized field of target that the JSON object names (or names by a [FormerlySerializedAs] name).</summary>
        internal static void ReadInto(object target, JsonElement obj)
        {
            if (obj.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON object expected for " + target.GetType().Name);
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (!obj.TryGetProperty(f.Name, out JsonElement value))
                {
                    string old = f.GetCustomAttributes<FormerlySerializedAsAttribute>().Select(a => a.oldName)
                        .FirstOrDefault(n => obj.TryGetProperty(n, out _));
                    if (old == null) continue;
                    value = obj.GetProperty(old);
                }
                f.SetValue(target, ReadValue(value, f.FieldType, f.GetValue(target)));
            }
        }

        internal static object ReadValue(JsonElement e, Type t, object existing)
        {
            if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t.IsEnum)
                return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
            if (t.IsPrimitive || t == typeof(decimal))
            {
                if (e.ValueKind == JsonValueKind.String) return Convert.ChangeType(e.GetString(), t, CultureInfo.InvariantCulture);
                if (t == typeof(bool)) return e.GetBoolean();
                if (t == typeof(float) || t == typeof(double) || t == typeof(decimal)) return Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
                return Convert.ChangeType(e.TryGetInt64(out long l) ? l : (long)Math.Round(e.GetDouble()), t, CultureInfo.InvariantCulture);
            }
            if (t == typeof(LayerMask) && e.ValueKind == JsonValueKind.Number) return (LayerMask)e.GetInt32();
            if (t.IsArray || IsList(t))
            {
                Type elem = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = e.EnumerateArray().Select(item => ReadValue(item, elem, null)).ToList();
                if (!t.IsArray)
                {
                    var list = (IList)Activator.CreateInstance(t);
                    foreach (object item in items) list.Add(item);
                    return list;
                }
                Array array = Array.CreateInstance(elem, items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                return array;
            }
            Type actual = t;
            if (e.ValueKind == JsonValueKind.Object && e.TryGetProperty("$type", out JsonElement tn))
            {
                actual = ResolveType(tn.GetString());
                if (!t.IsAssignableFrom(actual)) throw new ArgumentException($"\"$type\" {actual} is not a {t}.");
            }
            if (typeof(Object).IsAssignableFrom(actual))
            {
                if (e.ValueKind == JsonValueKind.String) return e.GetString() == "" ? null : Resources.Load(e.GetString(), actual);
                if (e.ValueKind != JsonValueKind.Object || !typeof(ScriptableObject).IsAssignableFrom(actual))
                    throw new ArgumentException($"A {actual.Name} reference is written as its Resources path.");
                var so = (ScriptableObject)CreateInstance(actual);
                ReadInto(so, e);
                so.Initialize();
                return so;
            }
            if (actual.IsAbstract || actual.IsInterface || actual == typeof(object))
                throw new ArgumentException($"A value of the abstract type {t.Name} needs a \"$type\".");
            object target = existing != null && existing.GetType() == actual ? existing : CreateInstance(actual);
            ReadInto(target, e);
            return target;
        }

        // ---- writing JSON ----

        internal static string Write(object obj, bool pretty)
        {
            using var stream = new MemoryStream();
            using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = pretty }))
                WriteObject(w, obj, obj.GetType());
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        static void WriteObject(Utf8JsonWriter w, object obj, Type declared)
        {
            w.WriteStartObject();
            // When the runtime type differs from the field's declared type, the runtime type's
            // full name is written as "$type" and all of its own fields follow, so the subclass
            // survives a round trip; Unity's default serializer writes only the declared type's
            // fields.
            if (obj.GetType() != declared) w.WriteString("$type", obj.GetType().FullName);
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj), f.FieldType);
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type declared)
        {
            switch (v)
            {
                case null: w.WriteNullValue(); return;
                case string s: w.WriteStringValue(s); return;
                case bool b: w.WriteBooleanValue(b); return;
                case float f: w.WriteNumberValue(f); return;
                case double d: w.WriteNumberValue(d); return;
                case decimal m: w.WriteNumberValue(m); return;
                // Enums are written by name here, unlike Unity's JsonUtility, which writes their
                // integer value; ReadValue accepts either form.
                case Enum en: w.WriteStringValue(en.ToString()); return;
                case Object o:
                    // An engine object is written as its resourcePath, or its GameObject's
                    // resourcePath for a component. It is written as null when it has neither path
                    // or has been destroyed. Unity's JsonUtility instead writes an object holding
                    // an instance ID.
                    string path = o ? o.resourcePath ?? (o as Component)?.gameObject.resourcePath : null;
                    if (path != null) w.WriteStringValue(path); else w.WriteNullValue();
                    return;
                case IList list:
                    Type elem = declared.IsArray ? declared.GetElementType() : IsList(declared) ? declared.GetGenericArguments()[0] : typeof(object);
                    w.WriteStartArray();
                    foreach (object item in list) WriteValue(w, item, elem);
                    w.WriteEndArray();
                    return;
            }
            if (v.GetType().IsPrimitive) { w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture)); return; }
            if (v is LayerMask mask) { w.WriteNumberValue(mask.value); return; }
            WriteObject(w, v, declared);
        }
    }
}
