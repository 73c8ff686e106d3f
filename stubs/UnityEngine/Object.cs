// Stand-in for the Unity engine's Object, GameObject, Component and script base classes (own code; the engine can't run here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace UnityEngine;

public class Object
{
    static int lastId;
    readonly int id = Interlocked.Increment(ref lastId);
    string objectName = "";
    internal bool destroyed, marked;

    public virtual string name { get { return objectName; } set { objectName = value; } }
    public int GetInstanceID() => id;
    public override string ToString() => name;
    public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
    public override int GetHashCode() => id;

    // A destroyed object counts as null.
    internal static bool IsNull(Object o) => (object)o == null || o.destroyed;
    public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => !IsNull(o);

    public static T Instantiate<T>(T original) where T : Object => (T)EngineHost.Clone(original, null);
    public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)EngineHost.Clone(original, parent);
    public static void Destroy(Object obj) => EngineHost.Destroy(obj);

    public static void DestroyImmediate(Object obj)
    {
        if (!IsNull(obj))
        {
            EngineHost.DestroyNow(obj);
        }
    }

    public static void DontDestroyOnLoad(Object target)
    {
        var go = target as GameObject ?? (target as Component)?.gameObject;
        if (!IsNull(go))
        {
            // The topmost ancestor is marked, so a target under a parent is still kept; Unity
            // instead accepts only root GameObjects (or components on them) and logs a warning for
            // others.
            go.transform.root.gameObject.kept = true;
        }
    }
}

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    internal bool active = true, prefab, kept, deferred;

    public GameObject() : this("New Game Object") { }

    public GameObject(string name)
    {
        this.name = name;
        components.Add(new Transform { go = this });
        deferred = EngineHost.building;
        EngineHost.all.Add(this);
    }

    public Transform transform => (Transform)components[0];
    public string tag { get; set; } = "Untagged";
    public bool CompareTag(string tag) => this.tag == tag;
    public bool activeSelf => active;
    public bool activeInHierarchy => active && (transform.parentT == null || transform.parentT.go.activeInHierarchy);
    public void SetActive(bool value) => EngineHost.SetActive(this, value);
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type componentType) => EngineHost.AddComponent(this, componentType);
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();
    public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

    // Self first, then depth-first through the children.
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
        includeInactive || activeInHierarchy
            ? GetComponents<T>().Concat(transform.children.SelectMany(t => t.go.GetComponentsInChildren<T>(includeInactive))).ToArray()
            : new T[0];
}

public class Component : Object
{
    internal GameObject go;

    public GameObject gameObject => go;
    public Transform transform => go.transform;
    public override string name { get { return go.name; } set { go.name = value; } }
    public bool CompareTag(string tag) => go.CompareTag(tag);
    public T GetComponent<T>() => go.GetComponent<T>();
    public T[] GetComponents<T>() => go.GetComponents<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
    public override string ToString() => name + " (" + GetType().FullName + ")";
}

public class Behaviour : Component
{
    [SerializeField] internal bool m_Enabled = true;
    internal bool awoken, started, onEnabled;

    /// <summary>
    /// enabled has no setter here, unlike Unity, where assigning it turns the component on or off;
    /// m_Enabled is the only switch.
    /// </summary>
    public bool enabled => m_Enabled;
}

public class MonoBehaviour : Behaviour
{
    public void Invoke(string methodName, float time) => EngineHost.AddInvoke(this, methodName, time);
    public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);

    // The named method returning IEnumerator, any access level.
    public Coroutine StartCoroutine(string methodName) =>
        StartCoroutine((IEnumerator)EngineHost.Find(GetType(), methodName, null).Invoke(this, null));

    public static void print(object message) => Debug.Log(message);
}

public class ScriptableObject : Object
{
    public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
}

public class YieldInstruction;

public sealed class WaitForSeconds(float seconds) : YieldInstruction
{
    internal readonly float seconds = seconds;
}

public sealed class WaitUntil(Func<bool> predicate) : YieldInstruction
{
    internal readonly Func<bool> predicate = predicate;
}

public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal float wakeAt;
    internal int yieldFrame;
    internal bool done;
}
