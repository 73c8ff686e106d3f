// Stand-in for the Firebase Realtime Database Unity SDK: a JSON tree kept in a file (own code).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Database
{
    public class FirebaseDatabase
    {
        private static FirebaseDatabase defaultInstance;

        public static FirebaseDatabase DefaultInstance => defaultInstance ??= new FirebaseDatabase();

        public DatabaseReference RootReference => new DatabaseReference(new string[0]);

        public DatabaseReference GetReference(string path)
        {
            return RootReference.Child(path);
        }
    }

    public class ValueChangedEventArgs : EventArgs
    {
        internal ValueChangedEventArgs(DataSnapshot snapshot)
        {
            Snapshot = snapshot;
        }

        public DataSnapshot Snapshot { get; }
    }

    public class Query
    {
        internal readonly string[] path;
        private readonly string orderBy;
        private readonly int limit;

        internal Query(string[] path, string orderBy, int limit)
        {
            this.path = path;
            this.orderBy = orderBy;
            this.limit = limit;
        }

        public Query LimitToLast(int n)
        {
            return new Query(path, orderBy, n);
        }

        // Faults when the server cannot be reached.
        public Task<DataSnapshot> GetValueAsync()
        {
            // This stub reads a local JSON file and returns a finished task, where Firebase
            // fetches the data from its server.
            var snapshot = Read();
            return snapshot == null ? Task.FromException<DataSnapshot>(new IOException("Database unreachable")) : Task.FromResult(snapshot);
        }

        public event EventHandler<ValueChangedEventArgs> ValueChanged
        {
            add
            {
                Tree.listeners.Add((this, value));
                // Firebase delivers the first value later through its event dispatch; this stub
                // calls the handler inside the subscription itself, before += returns.
                Fire(value);
            }
            remove
            {
                int i = Tree.listeners.FindIndex(l => l.handler == value && l.query.SameAs(this));
                if (i >= 0)
                {
                    Tree.listeners.RemoveAt(i);
                }
            }
        }

        internal bool SameAs(Query other)
        {
            return path.SequenceEqual(other.path) && orderBy == other.orderBy && limit == other.limit;
        }

        internal void Fire(EventHandler<ValueChangedEventArgs> handler)
        {
            var snapshot = Read();
            if (snapshot != null)
            {
                handler?.Invoke(this, new ValueChangedEventArgs(snapshot));
            }
        }

        // Null when the database file cannot be parsed, as when the server cannot be reached.
        internal DataSnapshot Read()
        {
            if (!Tree.TryLoad(out var root))
            {
                return null;
            }
            var node = Tree.Find(root, path);
            if (limit > 0 && node is JsonObject obj)
            {
                node = new JsonObject(Tree.Sorted(obj, orderBy).TakeLast(limit)
                    .Select(p => KeyValuePair.Create(p.Key, p.Value.DeepClone())));
            }
            return new DataSnapshot(path.LastOrDefault(), node, orderBy);
        }
    }

    public class DatabaseReference : Query
    {
        internal DatabaseReference(string[] path) : base(path, null, 0)
        {
        }

        public DatabaseReference Child(string childPath)
        {
            return new DatabaseReference(path.Concat(Tree.Split(childPath)).ToArray());
        }

        public Query OrderByChild(string key)
        {
            return new Query(path, key, 0);
        }

        public Task SetRawJsonValueAsync(string json)
        {
            JsonNode value;
            try
            {
                value = JsonNode.Parse(json);
            }
            catch (JsonException e)
            {
                return Task.FromException(e);
            }
            if (!Tree.TryLoad(out var root))
            {
                // Firebase keeps a write made while offline and sends it later; this stub drops
                // the write, only logs it, and still reports the task as done.
                Debug.Log("Database unreachable: write to /" + string.Join("/", path) + " not sent");
                return Task.CompletedTask;
            }
            var before = root?.DeepClone();
            root = Tree.SetAt(root, path, value);
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(Tree.FilePath, root == null ? "null" : root.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
            // A listener hears of the change when the node at its own path differs.
            foreach (var (query, handler) in Tree.listeners.ToList())
            {
                if (!JsonNode.DeepEquals(Tree.Find(before, query.path), Tree.Find(root, query.path)))
                {
                    // This stub calls each affected listener synchronously during the write,
                    // before the task is returned.
                    query.Fire(handler);
                }
            }
            return Task.CompletedTask;
        }
    }

    public class DataSnapshot
    {
        private readonly JsonNode node;
        private readonly string orderBy;

        internal DataSnapshot(string key, JsonNode node, string orderBy)
        {
            Key = key;
            this.node = node;
            this.orderBy = orderBy;
        }

        public string Key { get; }

        public object Value => Tree.ToValue(node);

        public IEnumerable<DataSnapshot> Children => node is JsonObject obj
            ? Tree.Sorted(obj, orderBy).Select(p => new DataSnapshot(p.Key, p.Value, null))
            : Enumerable.Empty<DataSnapshot>();

        public DataSnapshot Child(string path)
        {
            var parts = Tree.Split(path);
            return new DataSnapshot(parts.LastOrDefault() ?? Key, Tree.Find(node, parts), null);
        }
    }

    internal static class Tree
    {
        internal static readonly List<(Query query, EventHandler<ValueChangedEventArgs> handler)> listeners =
            new List<(Query, EventHandler<ValueChangedEventArgs>)>();

        internal static string FilePath => Path.Combine(Application.persistentDataPath, "database.json");

        internal static string[] Split(string path)
        {
            return (path ?? string.Empty).Split('/', StringSplitOptions.RemoveEmptyEntries);
        }

        // Read afresh each time, so a tree written there by hand is seen.
        internal static bool TryLoad(out JsonNode root)
        {
            root = null;
            if (!File.Exists(FilePath))
            {
                return true;
            }
            try
            {
                root = JsonNode.Parse(File.ReadAllText(FilePath));
                return true;
            }
            catch (JsonException)
            {
                return false;
            }
        }

        internal static JsonNode Find(JsonNode node, IEnumerable<string> path)
        {
            foreach (var part in path)
            {
                node = node is JsonObject obj && obj.TryGetPropertyValue(part, out var child) ? child : null;
            }
            return node;
        }

        internal static JsonNode SetAt(JsonNode root, string[] path, JsonNode value)
        {
            if (path.Length == 0)
            {
                return value;
            }
            var top = root as JsonObject ?? new JsonObject();
            var current = top;
            foreach (var part in path.Take(path.Length - 1))
            {
                if (!(current[part] is JsonObject next))
                {
                    next = new JsonObject();
                    current[part] = next;
                }
                current = next;
            }
            if (value == null)
            {
                current.Remove(path[^1]);
            }
            else
            {
                current[path[^1]] = value;
            }
            return top;
        }

        // Object: Dictionary<string, object>; integer: long; other number: double; null when nothing is there.
        internal static object ToValue(JsonNode node)
        {
            switch (node)
            {
                case JsonObject obj:
                    var dictionary = new Dictionary<string, object>();
                    foreach (var pair in obj)
                    {
                        var value = ToValue(pair.Value);
                        if (value != null)
                        {
                            dictionary[pair.Key] = value;
                        }
                    }
                    return dictionary.Count == 0 ? null : dictionary;
                case JsonArray array:
                    return array.Select(ToValue).ToList();
                case JsonValue value:
                    switch (value.GetValueKind())
                    {
                        case JsonValueKind.String:
                            return value.GetValue<string>();
                        case JsonValueKind.True:
                            return true;
                        case JsonValueKind.False:
                            return false;
                        case JsonValueKind.Number:
                            return value.TryGetValue(out long integer) ? integer : (object)value.GetValue<double>();
                    }
                    break;
            }
            return null;
        }

        // The children that hold a value, by key, or ascending by the value under orderBy (ties by key).
        internal static IEnumerable<KeyValuePair<string, JsonNode>> Sorted(JsonObject obj, string orderBy)
        {
            var children = obj.Where(p => ToValue(p.Value) != null).ToList();
            children.Sort((a, b) =>
            {
                int order = orderBy == null ? 0 : CompareValues(ToValue(Find(a.Value, Split(orderBy))), ToValue(Find(b.Value, Split(orderBy))));
                return order != 0 ? order : string.CompareOrdinal(a.Key, b.Key);
            });
            return children;
        }

        // Missing, then numbers: the only values ordered by.
        private static int CompareValues(object a, object b)
        {
            if (a == null || b == null)
            {
                // Firebase orders null, then false and true, then numbers, then strings, then
                // objects; this stub converts every present value to a double and compares the
                // results.
                return (a != null).CompareTo(b != null);
            }
            return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
        }
    }
}
