// Stand-in for the Unity engine's built-in components and assets: plain data, no renderer, audio device or physics (own code; the engine can't run here).
using System;
using System.Linq;

namespace UnityEngine;

public class Sprite : Object
{
    // A placeholder sprite is one unit square.
    public Bounds bounds => new Bounds(new Vector3(1, 1, 0));
}

public class AudioClip : Object;

public class Camera : Behaviour
{
    public float orthographicSize = 5f;

    public static Camera main => EngineHost.all
        .Where(go => go.CompareTag("MainCamera") && go.activeInHierarchy && !go.transform.root.gameObject.prefab)
        .Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
}

public class SpriteRenderer : Component
{
    public Sprite sprite;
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
    bool playing;

    /// <summary>
    /// Stays true until Stop here, while Unity turns it false once the clip ends.
    /// </summary>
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

    /// <summary>
    /// Always zero size here, unlike Unity, where it covers the collider in world space.
    /// </summary>
    public Bounds bounds => new Bounds(Vector3.zero);
}

public class BoxCollider2D : Collider2D;

public class CircleCollider2D : Collider2D;

public abstract class Collider : Component;

public class BoxCollider : Collider;

public class Collision2D
{
    internal Collision2D(Collider2D other)
    {
        collider = other;
    }

    public Collider2D collider { get; }
}
