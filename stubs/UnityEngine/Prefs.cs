// Stand-in for the Unity engine's serialization: PlayerPrefs, Resources, JsonUtility and field copying (own code; the engine can't run here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    // The fields the engine serializes: public or [SerializeField], not static, const, readonly or [NonSerialized].
    internal static class Serial
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] Fields(Type type)
        {
            lock (cache)
            {
                if (cache.TryGetValue(type, out var found))
                {
                    return found;
                }
                var list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Kept(f.FieldType))
                        {
                            list.Add(f);
                        }
                    }
                }
                return cache[type] = list.ToArray();
            }
        }

        static bool Kept(Type t) =>
            t.IsValueType || t == typeof(string) || t == typeof(Delegate) || typeof(Object).IsAssignableFrom(t)
            || (t.IsArray && Kept(t.GetElementType()))
            || (IsList(t) && Kept(t.GetGenericArguments()[0]))
            || (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t));

        internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        internal static object New(Type t) => t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
            ? Activator.CreateInstance(t, true)
            : RuntimeHelpers.GetUninitializedObject(t);

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in Fields(src.GetType()))
            {
                f.SetValue(dst, Copy(f.GetValue(src), map));
            }
        }

        // References into the cloned tree go to the clone's counterparts; other engine objects are shared.
        static object Copy(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null:
                case string _:
                    return v;
                case Object o:
                    return map.TryGetValue(o, out var m) ? m : o;
                case Delegate d:
                    return d.Target != null && map.TryGetValue(d.Target, out var target) ? Delegate.CreateDelegate(d.GetType(), target, d.Method) : d;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                    {
                        array.SetValue(Copy(a.GetValue(i), map), i);
                    }
                    return array;
                case IList l when IsList(v.GetType()):
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l)
                    {
                        list.Add(Copy(e, map));
                    }
                    return list;
            }
            var type = v.GetType();
            if (type.IsPrimitive || type.IsEnum)
            {
                return v;
            }
            var copy = type.IsValueType ? RuntimeHelpers.GetObjectValue(v) : New(type);
            CopyFields(v, copy, map);
            return copy;
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            using (var stream = new MemoryStream())
            {
                using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint }))
                {
                    Write(w, obj);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T FromJson<T>(string json)
        {
            object obj = Serial.New(typeof(T));
            FromJsonOverwrite(json, obj);
            return (T)obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (var doc = JsonDocument.Parse(json))
            {
                Fill(objectToOverwrite, doc.RootElement, new Dictionary<string, Object>());
            }
        }

        static void Write(Utf8JsonWriter w, object obj)
        {
            w.WriteStartObject();
            foreach (var f in Serial.Fields(obj.GetType()))
            {
                if (!typeof(Delegate).IsAssignableFrom(Element(f.FieldType)))
                {
                    w.WritePropertyName(f.Name);
                    WriteValue(w, f.GetValue(obj));
                }
            }
            w.WriteEndObject();
        }

        static Type Element(Type t) => t.IsArray ? t.GetElementType() : Serial.IsList(t) ? t.GetGenericArguments()[0] : t;

        static void WriteValue(Utf8JsonWriter w, object v)
        {
            switch (v)
            {
                case null: w.WriteNullValue(); break;
                case string s: w.WriteStringValue(s); break;
                case bool b: w.WriteBooleanValue(b); break;
                case float f: w.WriteNumberValue(f); break;
                case double d: w.WriteNumberValue(d); break;
                case Enum e: w.WriteNumberValue(Convert.ToInt64(e)); break;
                case Object o: w.WriteStringValue(o.name); break;
                case IList l:
                    w.WriteStartArray();
                    foreach (var e in l)
                    {
                        WriteValue(w, e);
                    }
                    w.WriteEndArray();
                    break;
                default:
                    if (v.GetType().IsPrimitive)
                    {
                        w.WriteNumberValue(Convert.ToDecimal(v));
                    }
                    else
                    {
                        Write(w, v);
                    }
                    break;
            }
        }

        static void Fill(object target, JsonElement json, Dictionary<string, Object> placeholders)
        {
            if (json.ValueKind != JsonValueKind.Object)
            {
                return;
            }
            foreach (var f in Serial.Fields(target.GetType()))
            {
                if (json.TryGetProperty(f.Name, out var p) && !typeof(Delegate).IsAssignableFrom(Element(f.FieldType)))
                {
                    f.SetValue(target, Read(p, f.FieldType, f.GetValue(target), placeholders));
                }
            }
        }

        static object Read(JsonElement p, Type t, object existing, Dictionary<string, Object> placeholders)
        {
            if (p.ValueKind == JsonValueKind.Null)
            {
                return t.IsValueType ? existing : null;
            }
            if (t == typeof(string))
            {
                return p.ValueKind == JsonValueKind.String ? p.GetString() : p.GetRawText();
            }
            if (t == typeof(bool))
            {
                return p.ValueKind == JsonValueKind.Number ? p.GetDouble() != 0 : p.ValueKind == JsonValueKind.True;
            }
            if (t.IsEnum)
            {
                return p.ValueKind == JsonValueKind.String ? Enum.Parse(t, p.GetString(), true) : Enum.ToObject(t, p.GetInt64());
            }
            if (t.IsPrimitive)
            {
                return Convert.ChangeType(p.ValueKind == JsonValueKind.String ? double.Parse(p.GetString(), System.Globalization.CultureInfo.InvariantCulture) : p.GetDouble(), t);
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return p.ValueKind == JsonValueKind.String ? Placeholder(t, p.GetString(), placeholders) : null;
            }
            if (t.IsArray || Serial.IsList(t))
            {
                var element = Element(t);
                var items = new List<object>();
                foreach (var e in p.EnumerateArray())
                {
                    items.Add(Read(e, element, element.IsValueType ? Serial.New(element) : null, placeholders));
                }
                IList result = t.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Count; i++)
                {
                    if (t.IsArray)
                    {
                        result[i] = items[i];
                    }
                    else
                    {
                        result.Add(items[i]);
                    }
                }
                return result;
            }
            var obj = existing == null ? Serial.New(t) : t.IsValueType ? RuntimeHelpers.GetObjectValue(existing) : existing;
            Fill(obj, p, placeholders);
            return obj;
        }

        // An engine object named in JSON loads as a blank stand-in of that name.
        static Object Placeholder(Type t, string name, Dictionary<string, Object> placeholders)
        {
            if (placeholders.TryGetValue(t.FullName + "/" + name, out var found))
            {
                return found;
            }
            Object o;
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                var go = new GameObject(name);
                EngineHost.MakePrefab(go);
                o = t == typeof(GameObject) ? go : t.IsAbstract ? null : go.AddComponent(t);
            }
            else
            {
                o = (Object)Serial.New(t);
                o.name = name;
            }
            return placeholders[t.FullName + "/" + name] = o;
        }
    }

    public static class PlayerPrefs
    {
        static readonly object gate = new object();
        static Dictionary<string, object> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(EngineHost.DataPath, "prefs.json");

        internal static void Drop()
        {
            lock (gate)
            {
                values = null;
            }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null && loadedFrom == EngineHost.DataPath)
                {
                    return values;
                }
                values = new Dictionary<string, object>();
                loadedFrom = EngineHost.DataPath;
                if (File.Exists(FilePath))
                {
                    try
                    {
                        using (var doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
                        {
                            foreach (var p in doc.RootElement.EnumerateObject())
                            {
                                if (p.Value.ValueKind == JsonValueKind.String)
                                {
                                    values[p.Name] = p.Value.GetString();
                                }
                                else if (p.Value.ValueKind == JsonValueKind.Number)
                                {
                                    values[p.Name] = p.Value.TryGetInt32(out var i) ? i : (object)(float)p.Value.GetDouble();
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("PlayerPrefs couldn't read " + FilePath + ": " + e.Message);
                    }
                }
                return values;
            }
        }

        static object Get(string key)
        {
            lock (gate)
            {
                return Values.TryGetValue(key, out var v) ? v : null;
            }
        }

        static void Set(string key, object value)
        {
            lock (gate)
            {
                if (value == null)
                {
                    Values.Remove(key);
                }
                else
                {
                    Values[key] = value;
                }
                Save();
            }
        }

        public static int GetInt(string key, int defaultValue = 0) =>
            Get(key) is int i ? i : Get(key) is float f ? (int)f : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f) =>
            Get(key) is float f ? f : Get(key) is int i ? i : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Get(key) is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static bool HasKey(string key) => Get(key) != null;
        public static void DeleteKey(string key) => Set(key, null);

        public static void DeleteAll()
        {
            lock (gate)
            {
                Values.Clear();
                Save();
            }
        }

        public static void Save()
        {
            lock (gate)
            {
                using (var stream = new MemoryStream())
                {
                    using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
                    {
                        w.WriteStartObject();
                        foreach (var kv in Values)
                        {
                            switch (kv.Value)
                            {
                                case int i: w.WriteNumber(kv.Key, i); break;
                                case float f: w.WriteNumber(kv.Key, f); break;
                                default: w.WriteString(kv.Key, (string)kv.Value); break;
                            }
                        }
                        w.WriteEndObject();
                    }
                    File.WriteAllBytes(FilePath, stream.ToArray());
                }
            }
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        internal static void Drop() => loaded.Clear();

        // Reads Resources/<path>.json beside the program into a new asset of type T.
        public static T Load<T>(string path) where T : Object
        {
            if (loaded.TryGetValue(path, out var cached) && cached is T hit && hit != null)
            {
                return hit;
            }
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file))
            {
                return null;
            }
            var asset = typeof(ScriptableObject).IsAssignableFrom(typeof(T))
                ? (T)(Object)ScriptableObject.CreateInstance(typeof(T))
                : (T)Serial.New(typeof(T));
            JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
            asset.name = Path.GetFileName(path);
            loaded[path] = asset;
            return asset;
        }
    }
}
