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

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 0.02f;
        public static bool MouseDown;
        public static Vector3 MousePosition;
        public static Vector3 Acceleration;
        public static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();

        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly HashSet<KeyCode> prevKeys = new HashSet<KeyCode>();
        internal static bool prevMouse;
        internal static int frame;
        internal static string pendingScene;
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Object> marked = new List<Object>();
        static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<string> sceneOrder = new List<string>();
        static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();
        static readonly MainScheduler scheduler = new MainScheduler();
        static bool building;
        static string dataPath;

        public static string DataPath
        {
            get
            {
                var env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                var path = dataPath ?? (string.IsNullOrEmpty(env)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "arcade-game")
                    : env);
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
            all.Clear();
            behaviours.Clear();
            marked.Clear();
            invokes.Clear();
            routines.Clear();
            scenes.Clear();
            sceneOrder.Clear();
            scheduler.Clear();
            pendingScene = null;
            building = false;
            frame = 0;
            Time.timeScale = 1;
            MouseDown = prevMouse = false;
            MousePosition = Acceleration = Vector3.zero;
            Keys.Clear();
            prevKeys.Clear();
            PlayerPrefs.Drop();
            Resources.Drop();
            SceneManager.Drop();
            EventSystems.EventSystem.current = null;
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
            if (!sceneOrder.Contains(name))
            {
                sceneOrder.Add(name);
            }
        }

        public static void Frame()
        {
            OnMain(() =>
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
                Phase("FixedUpdate");
                Phase("Update");
                RunTimers();
                Phase("LateUpdate");
                scheduler.Drain();
                prevMouse = MouseDown;
                prevKeys.Clear();
                prevKeys.UnionWith(Keys);
                for (int i = 0; i < marked.Count; i++)
                {
                    DestroyNow(marked[i]);
                }
                marked.Clear();
                if (pendingScene != null)
                {
                    LoadPending();
                }
            });
        }

        public static void Run(Action action)
        {
            OnMain(() =>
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
        }

        public static void MakePrefab(GameObject go)
        {
            go.prefab = true;
            var t = go.transform;
            if (t.parentT != null)
            {
                t.parentT.children.Remove(t);
                t.parentT = null;
            }
        }

        public static IEnumerable<GameObject> Objects
        {
            get
            {
                var list = new List<GameObject>();
                foreach (var go in all)
                {
                    if (go.transform.parentT == null && !go.prefab && !go.destroyed)
                    {
                        AddTree(go, list);
                    }
                }
                return list;
            }
        }

        static void AddTree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (var t in go.transform.children)
            {
                AddTree(t.go, list);
            }
        }

        public static void Contact(GameObject a, GameObject b, bool exit = false)
        {
            Run(() =>
            {
                if (a == null || b == null || !a.activeInHierarchy || !b.activeInHierarchy)
                {
                    return;
                }
                var a2 = a.GetComponent<Collider2D>();
                var b2 = b.GetComponent<Collider2D>();
                var a3 = a.GetComponent<Collider>();
                var b3 = b.GetComponent<Collider>();
                if (a2 != null && b2 != null && (a2.isTrigger || b2.isTrigger))
                {
                    Tell(a, exit ? "OnTriggerExit2D" : "OnTriggerEnter2D", b2);
                    Tell(b, exit ? "OnTriggerExit2D" : "OnTriggerEnter2D", a2);
                }
                else if (a2 != null && b2 != null)
                {
                    Tell(a, exit ? "OnCollisionExit2D" : "OnCollisionEnter2D", new Collision2D(b2));
                    Tell(b, exit ? "OnCollisionExit2D" : "OnCollisionEnter2D", new Collision2D(a2));
                }
                else if (a3 != null && b3 != null)
                {
                    Tell(a, exit ? "OnTriggerExit" : "OnTriggerEnter", b3);
                    Tell(b, exit ? "OnTriggerExit" : "OnTriggerEnter", a3);
                }
                else
                {
                    Debug.LogWarning("Contact: " + a.name + " and " + b.name + " have no matching colliders");
                }
            });
        }

        static void Tell(GameObject go, string message, object arg)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c is Behaviour b && !b.destroyed)
                {
                    Send(b, message, arg);
                }
            }
        }

        // ---- messages ----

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
                    foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var ps = m.Name == name && !m.IsAbstract && !m.IsGenericMethodDefinition ? m.GetParameters() : null;
                        if (ps != null && (ps.Length == 0 || (ps.Length == 1 && arg != null && ps[0].ParameterType.IsAssignableFrom(arg))))
                        {
                            found = m;
                            break;
                        }
                    }
                }
                return methods[(type, name, arg)] = found;
            }
        }

        internal static void Send(Object target, string message, object arg = null)
        {
            var m = Find(target.GetType(), message, arg?.GetType());
            if (m == null)
            {
                return;
            }
            try
            {
                m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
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

        static void WakeTree(GameObject go)
        {
            if (!go.activeInHierarchy || go.deferred)
            {
                return;
            }
            foreach (var c in go.components.ToArray())
            {
                if (c is Behaviour b)
                {
                    Wake(b);
                }
            }
            foreach (var t in go.transform.children.ToArray())
            {
                WakeTree(t.go);
            }
        }

        static void SleepTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c is Behaviour b)
                {
                    if (b is MonoBehaviour mb)
                    {
                        StopCoroutines(mb);
                    }
                    Disable(b);
                }
            }
            foreach (var t in go.transform.children.ToArray())
            {
                SleepTree(t.go);
            }
        }

        static void Changed(GameObject go, bool nowActive)
        {
            if (nowActive)
            {
                WakeTree(go);
            }
            else
            {
                SleepTree(go);
            }
        }

        // ---- objects ----

        internal static void Register(GameObject go)
        {
            go.deferred = building;
            all.Add(go);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.active == value)
            {
                return;
            }
            bool before = go.activeInHierarchy;
            go.active = value;
            if (go.activeInHierarchy != before)
            {
                Changed(go, !before);
            }
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.m_Enabled == value)
            {
                return;
            }
            b.m_Enabled = value;
            if (!b.awoken)
            {
                return;
            }
            if (value)
            {
                Wake(b);
            }
            else
            {
                Disable(b);
            }
        }

        internal static void Reparent(Transform t, Transform parent, bool stay)
        {
            if (parent == null)
            {
                parent = null;
            }
            if (parent == t.parentT)
            {
                return;
            }
            for (var x = parent; x != null; x = x.parentT)
            {
                if (x == t)
                {
                    Debug.LogError("Can't parent " + t.name + " under its own child");
                    return;
                }
            }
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
                foreach (var needed in r.types)
                {
                    if (needed != null && !needed.IsAbstract && go.GetComponent(needed) == null)
                    {
                        AddComponent(go, needed);
                    }
                }
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            if (c is Behaviour b)
            {
                behaviours.Add(b);
                Wake(b);
            }
            return c;
        }

        static Transform SwapTransform(GameObject go, Type type)
        {
            var old = go.transform;
            var t = (Transform)Activator.CreateInstance(type, true);
            t.go = go;
            t.localPosition = old.localPosition;
            t.localRotation = old.localRotation;
            t.localScale = old.localScale;
            t.parentT = old.parentT;
            if (old.parentT != null)
            {
                old.parentT.children[old.parentT.children.IndexOf(old)] = t;
            }
            foreach (var child in old.children)
            {
                child.parentT = t;
                t.children.Add(child);
            }
            go.components[0] = t;
            old.destroyed = true;
            return t;
        }

        internal static void Destroy(Object o)
        {
            if (Object.IsNull(o) || o.marked)
            {
                return;
            }
            if (o is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (o is GameObject || o is Component)
            {
                o.marked = true;
                marked.Add(o);
            }
            else
            {
                o.destroyed = true;
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            if (o is Component c)
            {
                if (c is Transform)
                {
                    return;
                }
                if (c is Behaviour b)
                {
                    Disable(b);
                    if (b.awoken)
                    {
                        Send(b, "OnDestroy");
                    }
                }
                Forget(c);
                c.go.components.Remove(c);
                return;
            }
            if (!(o is GameObject go))
            {
                o.destroyed = true;
                return;
            }
            var tree = new List<GameObject>();
            AddTree(go, tree);
            foreach (var x in tree)
            {
                foreach (var b in x.components.OfType<Behaviour>().ToArray())
                {
                    Disable(b);
                }
            }
            foreach (var x in tree)
            {
                foreach (var b in x.components.OfType<Behaviour>().ToArray())
                {
                    if (b.awoken && !b.destroyed)
                    {
                        Send(b, "OnDestroy");
                    }
                }
            }
            foreach (var x in tree)
            {
                x.destroyed = true;
                all.Remove(x);
                x.components.ForEach(Forget);
            }
            go.transform.parentT?.children.Remove(go.transform);
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is Behaviour b)
            {
                behaviours.Remove(b);
            }
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                invokes.RemoveAll(i => i.owner == mb);
            }
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var src = original as GameObject ?? (original as Component)?.go;
            if (src == null)
            {
                var copy = (Object)Serial.New(original.GetType());
                Serial.CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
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
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    Serial.CopyFields(c, pair.Value, map);
                }
            }
            foreach (var v in map.Values)
            {
                if (v is GameObject g)
                {
                    g.deferred = building;
                }
            }
            WakeTree(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src.transform.GetType());
            go.deferred = true;
            go.tag = src.tag;
            go.active = src.active;
            var t = go.transform;
            t.localPosition = src.transform.localPosition;
            t.localRotation = src.transform.localRotation;
            t.localScale = src.transform.localScale;
            map[src] = go;
            map[src.transform] = t;
            foreach (var c in src.components)
            {
                if (!(c is Transform))
                {
                    var n = (Component)Activator.CreateInstance(c.GetType(), true);
                    n.go = go;
                    go.components.Add(n);
                    if (n is Behaviour b)
                    {
                        behaviours.Add(b);
                    }
                    map[c] = n;
                }
            }
            foreach (var child in src.transform.children)
            {
                var ct = CloneTree(child.go, map).transform;
                ct.parentT = t;
                t.children.Add(ct);
            }
            return go;
        }

        // ---- scenes ----

        static void LoadPending()
        {
            var name = pendingScene;
            pendingScene = null;
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered");
                return;
            }
            foreach (var go in all.ToArray())
            {
                if (go.transform.parentT == null && !go.prefab && !go.kept && !go.destroyed)
                {
                    DestroyNow(go);
                }
            }
            SceneManager.active = new Scene(name, sceneOrder.IndexOf(name));
            building = true;
            try
            {
                build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                building = false;
            }
            var created = all.Where(g => g.deferred).ToList();
            created.ForEach(g => g.deferred = false);
            foreach (var go in created)
            {
                foreach (var c in go.components.ToArray())
                {
                    if (c is Behaviour b)
                    {
                        Wake(b);
                    }
                }
            }
            SceneManager.Loaded();
        }

        // ---- Invoke and coroutines ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay) =>
            invokes.Add((owner, method, Time.time + delay));

        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));

        internal static bool IsInvoking(MonoBehaviour owner, string method) =>
            invokes.Any(i => i.owner == owner && (method == null || i.method == method));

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
            foreach (var c in routines.Where(r => r.owner == owner).ToList())
            {
                c.done = true;
                routines.Remove(c);
            }
        }

        static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || c.done)
            {
                c.done = true;
                routines.Remove(c);
                return;
            }
            var y = c.routine.Current;
            c.yieldFrame = frame;
            c.wakeAt = y is WaitForSeconds w ? Time.time + w.seconds : 0;
            c.waitFor = y is IEnumerator nested ? StartCoroutine(c.owner, nested) : y as Coroutine;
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
                else
                {
                    Send(i.owner, i.method);
                }
            }
            foreach (var c in routines.ToArray())
            {
                if (c.done || frame <= c.yieldFrame || c.wakeAt > now || (c.waitFor != null && !c.waitFor.done))
                {
                    continue;
                }
                if (c.owner == null || !c.owner.go.activeInHierarchy)
                {
                    c.done = true;
                    routines.Remove(c);
                    continue;
                }
                Step(c);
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

            internal void Clear() => queue.Clear();
        }
    }
}
