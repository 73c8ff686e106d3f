// Stand-in for the Unity engine's scene manager; scenes are built in code by the host (own code; the engine can't run here).
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement;

public struct Scene
{
    internal Scene(string name, int buildIndex)
    {
        this.name = name;
        this.buildIndex = buildIndex;
    }

    public string name { get; }
    public int buildIndex { get; }
}

public enum LoadSceneMode
{
    Single,
    Additive
}

public static class SceneManager
{
    internal static Scene active = new Scene("", -1);

    public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

    public static Scene GetActiveScene() => active;

    // Takes effect at the end of the frame.
    public static void LoadScene(string sceneName) => EngineHost.pendingScene = sceneName;

    internal static void Loaded()
    {
        foreach (var handler in sceneLoaded?.GetInvocationList() ?? Array.Empty<Delegate>())
        {
            try
            {
                ((UnityAction<Scene, LoadSceneMode>)handler)(active, LoadSceneMode.Single);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    internal static void Drop()
    {
        sceneLoaded = null;
        active = new Scene("", -1);
    }
}
