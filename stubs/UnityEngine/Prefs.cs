// Stand-in for the Unity engine's serialization: PlayerPrefs, Resources, JsonUtility and field copying (own code; the engine can't run here).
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

namespace UnityEngine;

// The fields the engine serializes: public or [SerializeField], not static, const, readonly or [NonSerialized].
internal static class Serial
{
    static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

    internal static FieldInfo[] Fields(Type type)
    {
        lock (cache)
        {
            if (!cache.TryGetValue(type, out var found))
            {
                var list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
                            && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Kept(f.FieldType)));
                }
                cache[type] = found = list.ToArray();
            }
            return found;
        }
    }

    static bool Kept(Type t) =>
        t.IsValueType || t == typeof(string) || t == typeof(Delegate) || typeof(Object).IsAssignableFrom(t)
        || ((t.IsArray || IsList(t)) && Kept(Element(t)))
        || (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly);

    internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
    internal static Type Element(Type t) => t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : t;

    internal static object New(Type t) => Activator.CreateInstance(t, true);

    // A list or array of the given items, of the given collection type.
    internal static IList Collection(Type t, List<object> items)
    {
        var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(Element(t)));
        items.ForEach(i => list.Add(i));
        return t.IsArray ? (IList)list.GetType().GetMethod("ToArray").Invoke(list, null) : list;
    }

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
            case IList l when v is Array || IsList(v.GetType()):
                return Collection(v.GetType(), l.Cast<object>().Select(e => Copy(e, map)).ToList());
        }
        if (v.GetType().IsPrimitive || v is Enum)
        {
            return v;
        }
        var copy = v.GetType().IsValueType ? RuntimeHelpers.GetObjectValue(v) : New(v.GetType());
        CopyFields(v, copy, map);
        return copy;
    }
}

public static class JsonUtility
{
    public static string ToJson(object obj, bool prettyPrint = false)
    {
        var stream = new MemoryStream();
        using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint }))
        {
            Write(w, obj);
        }
        return obj == null ? "" : Encoding.UTF8.GetString(stream.ToArray());
    }

    public static void FromJsonOverwrite(string json, object objectToOverwrite)
    {
        using (var doc = JsonDocument.Parse(json))
        {
            Fill(objectToOverwrite, doc.RootElement, new Dictionary<string, Object>());
        }
    }

    static IEnumerable<FieldInfo> Fields(object obj) =>
        Serial.Fields(obj.GetType()).Where(f => !typeof(Delegate).IsAssignableFrom(Serial.Element(f.FieldType)));

    static void Write(Utf8JsonWriter w, object v)
    {
        switch (v)
        {
            case null: w.WriteNullValue(); break;
            case string s: w.WriteStringValue(s); break;
            case bool b: w.WriteBooleanValue(b); break;
            case float f: w.WriteNumberValue(f); break;
            case double d: w.WriteNumberValue(d); break;
            case Enum e: w.WriteNumberValue(Convert.ToInt64(e)); break;
            // An engine object is written as its name string, unlike Unity, which writes an object
            // holding its instance ID.
            case Object o: w.WriteStringValue(o.name); break;
            case IList l:
                w.WriteStartArray();
                foreach (var e in l)
                {
                    Write(w, e);
                }
                w.WriteEndArray();
                break;
            default:
                if (v.GetType().IsPrimitive)
                {
                    w.WriteNumberValue(Convert.ToDecimal(v));
                    break;
                }
                w.WriteStartObject();
                foreach (var f in Fields(v))
                {
                    w.WritePropertyName(f.Name);
                    Write(w, f.GetValue(v));
                }
                w.WriteEndObject();
                break;
        }
    }

    static void Fill(object target, JsonElement json, Dictionary<string, Object> placeholders)
    {
        foreach (var f in json.ValueKind == JsonValueKind.Object ? Fields(target) : new FieldInfo[0])
        {
            if (json.TryGetProperty(f.Name, out var p))
            {
                f.SetValue(target, Read(p, f.FieldType, f.GetValue(target), placeholders));
            }
        }
    }

    static object Read(JsonElement p, Type t, object existing, Dictionary<string, Object> placeholders)
    {
        var kind = p.ValueKind;
        if (kind == JsonValueKind.Null)
        {
            return t.IsValueType ? existing : null;
        }
        if (t == typeof(string))
        {
            return kind == JsonValueKind.String ? p.GetString() : p.GetRawText();
        }
        if (t.IsEnum)
        {
            return kind == JsonValueKind.String ? Enum.Parse(t, p.GetString(), true) : Enum.ToObject(t, p.GetInt64());
        }
        if (t.IsPrimitive)
        {
            double d = kind == JsonValueKind.True ? 1 : kind == JsonValueKind.False ? 0
                : kind == JsonValueKind.String ? double.Parse(p.GetString(), CultureInfo.InvariantCulture) : p.GetDouble();
            return t == typeof(bool) ? d != 0 : Convert.ChangeType(d, t);
        }
        if (typeof(Object).IsAssignableFrom(t))
        {
            return kind == JsonValueKind.String ? Placeholder(t, p.GetString(), placeholders) : null;
        }
        if (t.IsArray || Serial.IsList(t))
        {
            var e = Serial.Element(t);
            return Serial.Collection(t, p.EnumerateArray().Select(x => Read(x, e, e.IsValueType ? Serial.New(e) : null, placeholders)).ToList());
        }
        var obj = existing == null ? Serial.New(t) : t.IsValueType ? RuntimeHelpers.GetObjectValue(existing) : existing;
        Fill(obj, p, placeholders);
        return obj;
    }

    // An engine object named in JSON loads as a blank stand-in of that name, one per name and type in a load.
    static Object Placeholder(Type t, string name, Dictionary<string, Object> placeholders)
    {
        var key = t.FullName + "/" + name;
        if (!placeholders.TryGetValue(key, out var o))
        {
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
            placeholders[key] = o;
        }
        return o;
    }
}

// Kept as one JSON object in DataPath/prefs.json, written on every change.
public static class PlayerPrefs
{
    static readonly object gate = new object();
    static Dictionary<string, object> values;
    static string loadedFrom;

    static string FilePath => Path.Combine(EngineHost.DataPath, "prefs.json");

    static object Get(string key)
    {
        lock (gate)
        {
            return Values.TryGetValue(key, out var v) ? v : null;
        }
    }

    static Dictionary<string, object> Values
    {
        get
        {
            if (values == null || loadedFrom != EngineHost.DataPath)
            {
                values = new Dictionary<string, object>();
                loadedFrom = EngineHost.DataPath;
                try
                {
                    using (var doc = JsonDocument.Parse(File.Exists(FilePath) ? File.ReadAllText(FilePath) : "{}"))
                    {
                        foreach (var p in doc.RootElement.EnumerateObject())
                        {
                            values[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString()
                                : p.Value.TryGetInt32(out var i) ? i : (object)(float)p.Value.GetDouble();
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

    static void Set(string key, object value)
    {
        lock (gate)
        {
            Values[key] = value;
            Save();
        }
    }

    public static int GetInt(string key, int defaultValue = 0) => Get(key) is int i ? i : Get(key) is float f ? (int)f : defaultValue;
    public static float GetFloat(string key, float defaultValue = 0f) => Get(key) is float f ? f : Get(key) is int i ? i : defaultValue;
    public static string GetString(string key, string defaultValue = "") => Get(key) is string s ? s : defaultValue;
    public static void SetInt(string key, int value) => Set(key, value);
    public static void SetFloat(string key, float value) => Set(key, value);
    public static void SetString(string key, string value) => Set(key, value ?? "");
    public static bool HasKey(string key) => Get(key) != null;

    public static void Save()
    {
        lock (gate)
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}

public static class Resources
{
    static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

    // Fills a new T from Resources/<path>.json beside the program; the same asset on later loads.
    public static T Load<T>(string path) where T : Object
    {
        var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
        if (loaded.TryGetValue(path, out var cached) && cached is T hit && hit != null)
        {
            return hit;
        }
        if (!File.Exists(file))
        {
            return null;
        }
        var asset = (T)(typeof(ScriptableObject).IsAssignableFrom(typeof(T)) ? ScriptableObject.CreateInstance(typeof(T)) : Serial.New(typeof(T)));
        JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
        asset.name = Path.GetFileName(path);
        return (T)(loaded[path] = asset);
    }
}
