// Stand-in for the Unity engine's player loop, object lifetime, cloning and physics contacts, driven by the host (own code; the engine can't run here).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class EngineHost
{
    public const float FrameTime = 0.02f;
    public static bool MouseDown;
    public static Vector3 MousePosition;
    public static Vector3 Acceleration;
    public static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();

    internal static readonly List<GameObject> all = new List<GameObject>();
    internal static readonly HashSet<KeyCode> prevKeys = new HashSet<KeyCode>();
    internal static int frame;
    internal static string pendingScene;
    static readonly List<Behaviour> behaviours = new List<Behaviour>();
    static readonly List<Object> marked = new List<Object>();
    static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
    static readonly List<Coroutine> routines = new List<Coroutine>();
    internal static readonly List<Action> endOfFrame = new List<Action>();
    static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
    static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();
    static readonly MainScheduler scheduler = new MainScheduler();
    internal static bool building;
    static string dataPath;

    public static string DataPath
    {
        get
        {
            var env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
            var path = dataPath ?? (string.IsNullOrEmpty(env)
                ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "arcade-game") : env);
            Directory.CreateDirectory(path);
            return path;
        }
        set { dataPath = value; }
    }

    public static void Reset()
    {
        foreach (var go in all)
        {
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
        }
        foreach (var list in new IList[] { all, behaviours, marked, invokes, routines })
        {
            list.Clear();
        }
    }

    public static void RegisterScene(string name, Action build) => scenes[name] = build;

    public static void Frame() => OnMain(() =>
    {
        frame++;
        foreach (var b in behaviours.ToArray())
        {
            if (!b.started && b.awoken && Runnable(b))
            {
                b.started = true;
                Send(b, "Start");
            }
        }
        // FixedUpdate runs exactly once per Frame here, ahead of Update, while Unity runs it zero
        // or more times per rendered frame depending on elapsed time.
        Phase("FixedUpdate");
        Phase("Update");
        RunTimers();
        Phase("LateUpdate");
        scheduler.Drain();
        endOfFrame.ForEach(a => a());
        endOfFrame.Clear();
        prevKeys.Clear();
        prevKeys.UnionWith(Keys);
        for (int i = 0; i < marked.Count; i++)
        {
            DestroyNow(marked[i]);
        }
        marked.Clear();
        LoadPending();
    });

    public static void Run(Action action) => OnMain(() =>
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        scheduler.Drain();
    });

    public static void MakePrefab(GameObject go)
    {
        go.prefab = true;
        go.transform.parentT?.children.Remove(go.transform);
        go.transform.parentT = null;
    }

    public static IEnumerable<GameObject> Objects
    {
        get
        {
            var list = new List<GameObject>();
            foreach (var go in all.Where(g => g.transform.parentT == null && !g.prefab))
            {
                AddTree(go, list);
            }
            return list;
        }
    }

    static void AddTree(GameObject go, List<GameObject> list)
    {
        list.Add(go);
        go.transform.children.ForEach(t => AddTree(t.go, list));
    }

    /// <summary>
    /// Unlike Unity, neither object needs a Rigidbody, and only Enter messages are sent, each time
    /// the host reports a contact.
    /// </summary>
    public static void Contact(GameObject a, GameObject b) => Run(() =>
    {
        if (a == null || b == null || !a.activeInHierarchy || !b.activeInHierarchy)
        {
            return;
        }
        Collider2D a2 = a.GetComponent<Collider2D>(), b2 = b.GetComponent<Collider2D>();
        Collider a3 = a.GetComponent<Collider>(), b3 = b.GetComponent<Collider>();
        if (a2 != null && b2 != null && (a2.isTrigger || b2.isTrigger))
        {
            Tell(a, "OnTriggerEnter2D", b2);
            Tell(b, "OnTriggerEnter2D", a2);
        }
        else if (a2 != null && b2 != null)
        {
            Tell(a, "OnCollisionEnter2D", new Collision2D(b2));
            Tell(b, "OnCollisionEnter2D", new Collision2D(a2));
        }
        else if (a3 != null && b3 != null)
        {
            // 3D colliders always get OnTriggerEnter here, even when neither is a trigger; Unity
            // would send OnCollisionEnter for two solid colliders.
            Tell(a, "OnTriggerEnter", b3);
            Tell(b, "OnTriggerEnter", a3);
        }
        else
        {
            Debug.LogWarning("Contact: " + a.name + " and " + b.name + " have no matching colliders");
        }
    });

    static void Tell(GameObject go, string message, object arg) =>
        go.components.OfType<Behaviour>().ToList().ForEach(b => Send(b, message, arg));

    static void OnMain(Action body)
    {
        scheduler.thread = Environment.CurrentManagedThreadId;
        var task = new Task(body);
        task.RunSynchronously(scheduler);
        if (task.IsFaulted)
        {
            ExceptionDispatchInfo.Capture(task.Exception.InnerException).Throw();
        }
    }

    internal static MethodInfo Find(Type type, string name, Type arg)
    {
        lock (methods)
        {
            if (methods.TryGetValue((type, name, arg), out var found))
            {
                return found;
            }
            for (var t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && !m.IsAbstract && !m.IsGenericMethodDefinition && (m.GetParameters().Length == 0
                        || (m.GetParameters().Length == 1 && arg != null && m.GetParameters()[0].ParameterType.IsAssignableFrom(arg))));
            }
            return methods[(type, name, arg)] = found;
        }
    }

    internal static void Send(Object target, string message, object arg = null)
    {
        var m = Find(target.GetType(), message, arg?.GetType());
        try
        {
            m?.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
        }
        catch (Exception e)
        {
            Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
        }
    }

    static bool Dying(GameObject go)
    {
        for (var t = go.transform; (object)t != null; t = t.parentT)
        {
            if (t.go.marked || t.go.destroyed)
            {
                return true;
            }
        }
        return false;
    }

    static bool Quiet(GameObject go) => go.deferred || go.transform.root.go.prefab;

    static bool Runnable(Behaviour b) =>
        !b.destroyed && !b.marked && b.m_Enabled && b.go.activeInHierarchy && !Quiet(b.go) && !Dying(b.go);

    static void Phase(string message)
    {
        foreach (var b in behaviours.ToArray())
        {
            if (b.started && Runnable(b))
            {
                Send(b, message);
            }
        }
    }

    static void Wake(Behaviour b)
    {
        if (b.destroyed || !b.go.activeInHierarchy || Quiet(b.go))
        {
            return;
        }
        if (!b.awoken)
        {
            b.awoken = true;
            Send(b, "Awake");
        }
        if (b.m_Enabled && !b.onEnabled && !b.destroyed && b.go.activeInHierarchy)
        {
            b.onEnabled = true;
            Send(b, "OnEnable");
        }
    }

    static void Disable(Behaviour b)
    {
        if (b.onEnabled)
        {
            b.onEnabled = false;
            Send(b, "OnDisable");
        }
    }

    // Awake/OnEnable (or OnDisable) for a subtree whose activity in the hierarchy changed, in hierarchy order.
    static void Changed(GameObject go, bool nowActive)
    {
        if (nowActive && (!go.activeInHierarchy || go.deferred))
        {
            return;
        }
        foreach (var b in go.components.OfType<Behaviour>().ToArray())
        {
            if (nowActive)
            {
                Wake(b);
            }
            else
            {
                StopCoroutines(b as MonoBehaviour);
                Disable(b);
            }
        }
        foreach (var t in go.transform.children.ToArray())
        {
            Changed(t.go, nowActive);
        }
    }

    internal static void SetActive(GameObject go, bool value)
    {
        bool before = go.activeInHierarchy;
        go.active = value;
        if (go.activeInHierarchy != before)
        {
            Changed(go, !before);
        }
    }

    /// <summary>
    /// Unlike Unity, no OnTransformParentChanged or OnTransformChildrenChanged message is sent
    /// here.
    /// </summary>
    internal static void Reparent(Transform t, Transform parent, bool stay)
    {
        parent = parent == null ? null : parent;
        var pos = t.position;
        var rot = t.rotation;
        var scale = t.lossyScale;
        bool before = t.go.activeInHierarchy;
        t.parentT?.children.Remove(t);
        t.parentT = parent;
        parent?.children.Add(t);
        if (stay)
        {
            t.position = pos;
            t.rotation = rot;
            t.localScale = parent == null ? scale : Transform.Divide(scale, parent.lossyScale);
        }
        if (t.go.activeInHierarchy != before)
        {
            Changed(t.go, !before);
        }
    }

    internal static Component AddComponent(GameObject go, Type type)
    {
        if (typeof(Transform).IsAssignableFrom(type))
        {
            return type.IsInstanceOfType(go.transform) ? go.transform : SwapTransform(go, type);
        }
        foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
        {
            foreach (var needed in r.types.Where(n => n != null && !n.IsAbstract && go.GetComponent(n) == null))
            {
                AddComponent(go, needed);
            }
        }
        var c = Attach(go, type);
        if (c is Behaviour b)
        {
            Wake(b);
        }
        return c;
    }

    static Component Attach(GameObject go, Type type)
    {
        var c = (Component)Activator.CreateInstance(type, true);
        c.go = go;
        go.components.Add(c);
        if (c is Behaviour b)
        {
            behaviours.Add(b);
        }
        return c;
    }

    // A RectTransform replaces the plain Transform in place.
    static Transform SwapTransform(GameObject go, Type type)
    {
        var old = go.transform;
        var t = (Transform)Activator.CreateInstance(type, true);
        t.go = go;
        t.localPosition = old.localPosition;
        t.localRotation = old.localRotation;
        t.localScale = old.localScale;
        if ((t.parentT = old.parentT) != null)
        {
            t.parentT.children[t.parentT.children.IndexOf(old)] = t;
        }
        t.children.AddRange(old.children);
        t.children.ForEach(c => c.parentT = t);
        go.components[0] = t;
        old.destroyed = true;
        return t;
    }

    internal static void Destroy(Object o)
    {
        // A Transform is skipped silently here, while Unity logs an error when asked to destroy
        // one.
        if (o != null && !o.marked && !(o is Transform))
        {
            o.marked = true;
            marked.Add(o);
        }
    }

    internal static void DestroyNow(Object o)
    {
        if (o.destroyed || o is Transform)
        {
            return;
        }
        var tree = new List<GameObject>();
        if (o is GameObject go)
        {
            AddTree(go, tree);
        }
        var scripts = o is Behaviour one ? new List<Behaviour> { one } : tree.SelectMany(x => x.components.OfType<Behaviour>()).ToList();
        scripts.ForEach(Disable);
        foreach (var b in scripts.Where(b => b.awoken && !b.destroyed))
        {
            Send(b, "OnDestroy");
        }
        if (o is Component c)
        {
            Forget(c);
            c.go.components.Remove(c);
            return;
        }
        o.destroyed = true;
        foreach (var x in tree)
        {
            x.destroyed = true;
            all.Remove(x);
            x.components.ForEach(Forget);
        }
        tree.FirstOrDefault()?.transform.parentT?.children.Remove(tree[0].transform);
    }

    static void Forget(Component c)
    {
        c.destroyed = true;
        if (c is Behaviour b)
        {
            behaviours.Remove(b);
            StopCoroutines(b as MonoBehaviour);
            invokes.RemoveAll(i => ReferenceEquals(i.owner, b));
        }
    }

    internal static Object Clone(Object original, Transform parent)
    {
        if (Object.IsNull(original))
        {
            throw new ArgumentException("The Object you want to instantiate is null.");
        }
        var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        var src = original as GameObject ?? ((Component)original).go;
        var root = CloneTree(src, map);
        root.name = src.name + "(Clone)";
        if (parent != null)
        {
            Reparent(root.transform, parent, false);
        }
        else
        {
            root.transform.localPosition = src.transform.position;
            root.transform.localRotation = src.transform.rotation;
        }
        foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
        {
            Serial.CopyFields(pair.Key, pair.Value, map);
        }
        foreach (var g in map.Values.OfType<GameObject>())
        {
            g.deferred = building;
        }
        Changed(root, true);
        return (Object)map[original];
    }

    static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
    {
        var go = new GameObject(src.name) { deferred = true, active = src.active, tag = src.tag };
        var t = src.transform is RectTransform ? SwapTransform(go, typeof(RectTransform)) : go.transform;
        t.localPosition = src.transform.localPosition;
        t.localRotation = src.transform.localRotation;
        t.localScale = src.transform.localScale;
        map[src] = go;
        map[src.transform] = t;
        foreach (var c in src.components.Where(c => !(c is Transform)))
        {
            map[c] = Attach(go, c.GetType());
        }
        foreach (var child in src.transform.children)
        {
            var ct = CloneTree(child.go, map).transform;
            ct.parentT = t;
            t.children.Add(ct);
        }
        return go;
    }

    static void LoadPending()
    {
        var name = pendingScene;
        pendingScene = null;
        if (name == null)
        {
            return;
        }
        if (!scenes.TryGetValue(name, out var build))
        {
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered");
            return;
        }
        foreach (var go in all.Where(g => g.transform.parentT == null && !g.prefab && !g.kept).ToList())
        {
            DestroyNow(go);
        }
        building = true;
        try
        {
            build();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        building = false;
        var created = all.Where(g => g.deferred).ToList();
        created.ForEach(g => g.deferred = false);
        foreach (var b in created.SelectMany(g => g.components.OfType<Behaviour>()).ToList())
        {
            Wake(b);
        }
        SceneManager.Loaded();
    }

    internal static void AddInvoke(MonoBehaviour owner, string method, float delay) => invokes.Add((owner, method, Time.time + delay));

    internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
    {
        if (!owner.go.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
            return null;
        }
        var c = new Coroutine { owner = owner, routine = routine };
        routines.Add(c);
        Step(c);
        return c;
    }

    internal static void StopCoroutines(MonoBehaviour owner)
    {
        foreach (var c in routines.Where(r => ReferenceEquals(r.owner, owner)).ToList())
        {
            c.done = true;
            routines.Remove(c);
        }
    }

    static void Step(Coroutine c)
    {
        bool more = false;
        try
        {
            more = c.routine.MoveNext();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        if (!more || c.done)
        {
            c.done = true;
            routines.Remove(c);
            return;
        }
        var y = c.routine.Current;
        c.yieldFrame = frame;
        // Besides WaitForSeconds here and WaitUntil in RunTimers, every yielded value resumes on
        // the next Frame, so a yielded Coroutine or IEnumerator is not waited on to finish as it
        // is in Unity.
        c.wakeAt = y is WaitForSeconds w ? Time.time + w.seconds : 0;
    }

    static void RunTimers()
    {
        float now = Time.time + 1e-4f;
        foreach (var i in invokes.ToArray())
        {
            if (i.due > now || !invokes.Remove(i) || i.owner == null)
            {
                continue;
            }
            if (Find(i.owner.GetType(), i.method, null) == null)
            {
                Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
            }
            Send(i.owner, i.method);
        }
        foreach (var c in routines.ToArray())
        {
            if (!c.done && frame > c.yieldFrame && c.wakeAt <= now && !(c.routine.Current is WaitUntil u && !u.predicate()))
            {
                Step(c);
            }
        }
    }

    // Runs the engine's work on the calling thread; continuations queued without a scheduler land here.
    sealed class MainScheduler : TaskScheduler
    {
        readonly ConcurrentQueue<Task> queue = new ConcurrentQueue<Task>();
        internal int thread = -1;

        protected override void QueueTask(Task task) => queue.Enqueue(task);
        protected override IEnumerable<Task> GetScheduledTasks() => queue.ToArray();

        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued) =>
            Environment.CurrentManagedThreadId == thread && TryExecuteTask(task);

        internal void Drain()
        {
            while (queue.TryDequeue(out var task))
            {
                TryExecuteTask(task);
                if (task.IsFaulted)
                {
                    Debug.LogException(task.Exception.InnerException);
                }
            }
        }
    }
}
