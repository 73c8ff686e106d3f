// Stand-in for the Unity engine's platform services: log, time, screen, input, application, device calls, attributes and editor drawing (own code; the engine can't run here).
using System;
using System.Linq;

namespace UnityEngine;

public static class Debug
{
    static readonly object gate = new object();

    static void Write(string line)
    {
        lock (gate)
        {
            Console.Out.WriteLine(line);
        }
    }

    static string Text(object message) => message == null ? "Null" : message.ToString();

    public static void Log(object message) => Write(Text(message));
    public static void LogFormat(string format, params object[] args) => Write(string.Format(format, args));
    public static void LogWarning(object message) => Write("Warning: " + Text(message));
    public static void LogError(object message) => Write("Error: " + Text(message));
    public static void LogException(Exception exception) => Write("Exception: " + exception.GetType().Name + ": " + exception.Message);
}

public static class Time
{
    /// <summary>
    /// Taken from the frame count at a fixed 0.02 seconds per frame, for example frame 150 gives
    /// 3.0, rather than measured from the clock as in Unity.
    /// </summary>
    public static float time => (float)(EngineHost.frame * 0.02);
    public static float deltaTime => EngineHost.FrameTime;
    public static float fixedDeltaTime => EngineHost.FrameTime;
}

public static class Screen
{
    /// <summary>
    /// A fixed 1080 by 1920 portrait size, where Unity reports the real display or window size.
    /// </summary>
    public static int width => 1080;
    public static int height => 1920;
}

public struct Touch
{
    public int fingerId { get; set; }
}

public enum KeyCode
{
    Escape, LeftShift
}

// Mouse button 0 doubles as the one touch (fingerId 0); the host sets the state each frame.
public static class Input
{
    public static int touchCount => EngineHost.MouseDown ? 1 : 0;
    public static Vector3 mousePosition => EngineHost.MousePosition;
    public static Vector3 acceleration => EngineHost.Acceleration;
    public static bool GetMouseButton(int button) => button == 0 && EngineHost.MouseDown;
    public static bool GetKey(KeyCode key) => EngineHost.Keys.Contains(key);
    public static bool GetKeyDown(KeyCode key) => GetKey(key) && !EngineHost.prevKeys.Contains(key);

    public static Touch GetTouch(int index)
    {
        if (index != 0 || !EngineHost.MouseDown)
        {
            throw new ArgumentException("Index out of bounds.");
        }
        return new Touch { fingerId = 0 };
    }
}

public static class Application
{
    public static string persistentDataPath => EngineHost.DataPath;
    public static string version => "1.0";
    public static string identifier => "com.example.game";
    /// <summary>
    /// Always true here, where Unity gives false outside play mode in the editor.
    /// </summary>
    public static bool isPlaying => true;
    /// <summary>
    /// Only logs the URL; Unity opens it in the browser or handling app.
    /// </summary>
    public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
}

public static class ScreenCapture
{
    // A blank file of that name is written under persistentDataPath at the end of the frame.
    public static void CaptureScreenshot(string filename) => EngineHost.endOfFrame.Add(() =>
    {
        System.IO.File.WriteAllBytes(System.IO.Path.Combine(Application.persistentDataPath, filename), new byte[0]);
        Debug.Log("CaptureScreenshot " + filename);
    });
}

// Each Java call is logged as "AndroidJava <class>.<member>(<args>)"; results stand for what Java would return.
public class AndroidJavaObject
{
    readonly string className;

    internal AndroidJavaObject(string className, bool quiet)
    {
        this.className = className;
    }

    public AndroidJavaObject(string className, params object[] args) : this(className, true)
    {
        Log("<init>", args);
    }

    string Log(string member, object[] args)
    {
        var text = className + "." + member + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a ?? "null")) + ")";
        Debug.Log("AndroidJava " + text);
        return text;
    }

    /// <summary>
    /// Nothing is called in Java: a string result is the class and member name, an object result is
    /// a new log-only object, and any other type gets its default, so CallStatic&lt;int&gt; gives
    /// 0.
    /// </summary>
    T Result<T>(string member, string call) => typeof(T) == typeof(string) ? (T)(object)(className + "." + member)
        : typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(call, true) : default;

    public override string ToString() => className;

    public void Call(string methodName, params object[] args) => Log(methodName, args);
    public T Call<T>(string methodName, params object[] args) => Result<T>(methodName, Log(methodName, args));
    public T CallStatic<T>(string methodName, params object[] args) => Result<T>(methodName, Log(methodName, args));
    public T GetStatic<T>(string fieldName) => Result<T>(fieldName, Log(fieldName, null));
}

public class AndroidJavaClass(string className) : AndroidJavaObject(className, true);

// The default curve, the only one made here: a straight line from (0, 0) to (1, 1).
[Serializable]
public class AnimationCurve
{
    public float Evaluate(float time) => Math.Clamp(time, 0f, 1f);
}

// Editor drawing: nothing to draw here.
public static class Gizmos
{
    public static Color color { get; set; }
    public static void DrawLine(Vector3 from, Vector3 to) { }
    public static void DrawWireSphere(Vector3 center, float radius) { }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute;

[AttributeUsage(AttributeTargets.Field)]
public sealed class HideInInspector : Attribute;

[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public sealed class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header)
    {
    }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class TooltipAttribute : Attribute
{
    public TooltipAttribute(string tooltip)
    {
    }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class RangeAttribute : Attribute
{
    public RangeAttribute(float min, float max)
    {
    }
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent(params Type[] types) : Attribute
{
    internal Type[] types = types;
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class CreateAssetMenuAttribute : Attribute
{
    public string fileName { get; set; }
    public string menuName { get; set; }
    public int order { get; set; }
}
