// Stand-in for the Unity engine's built-in components and assets: plain data, no renderer, audio device or physics (own code; the engine can't run here).
using System;
using System.Linq;

namespace UnityEngine;

public class Sprite : Object
{
    // A placeholder sprite is one unit square.
    public Bounds bounds => new Bounds(Vector3.zero, new Vector3(1, 1, 0));
}

public class AudioClip : Object
{
    public float length;
}

public class Camera : Behaviour
{
    public float orthographicSize = 5f;
    public bool orthographic = true;

    public static Camera main => EngineHost.all
        .Where(go => go.CompareTag("MainCamera") && go.activeInHierarchy && !go.transform.root.gameObject.prefab)
        .Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
}

public class SpriteRenderer : Component
{
    public Sprite sprite;
    public Color color = Color.white;
}

public class Light : Behaviour
{
    public float intensity = 1f;
}

public class TextMesh : Component
{
    public string text = "";
}

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public bool loop;
    public float volume = 1f;
    bool playing;

    public bool isPlaying => playing;

    public void Play()
    {
        playing = true;
        Debug.Log("AudioSource.Play " + ClipName(clip) + " on " + name);
    }

    public void Stop()
    {
        playing = false;
        Debug.Log("AudioSource.Stop " + ClipName(clip) + " on " + name);
    }

    public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Debug.Log("PlayClipAtPoint " + ClipName(clip));

    static string ClipName(AudioClip clip) => clip == null ? "Null" : clip.name;
}

public class Animator : Behaviour
{
    public static int StringToHash(string name)
    {
        unchecked
        {
            int h = (int)2166136261;
            foreach (char c in name)
            {
                h = (h ^ c) * 16777619;
            }
            return h;
        }
    }
}

public abstract class Collider2D : Behaviour
{
    public bool isTrigger;
    public Vector2 offset;

    public virtual Bounds bounds => new Bounds(transform.position + (Vector3)offset, Vector3.zero);
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size = Vector2.one;

    public override Bounds bounds
    {
        get
        {
            var s = transform.lossyScale;
            return new Bounds(transform.position + (Vector3)offset, new Vector3(size.x * Math.Abs(s.x), size.y * Math.Abs(s.y), 0));
        }
    }
}

public class CircleCollider2D : Collider2D
{
    public float radius = 0.5f;
}

public abstract class Collider : Component
{
    public bool isTrigger;
}

public class BoxCollider : Collider
{
    public Vector3 size = Vector3.one;
}

public class SphereCollider : Collider
{
    public float radius = 0.5f;
}

public class Collision2D
{
    internal Collision2D(Collider2D other)
    {
        collider = other;
    }

    public Collider2D collider { get; }
    public GameObject gameObject => collider.gameObject;
    public Transform transform => collider.transform;
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public bool isKinematic;
}
