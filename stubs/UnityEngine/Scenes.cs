// Stand-in for the Unity engine's scene manager; scenes are built in code by the host (own code; the engine can't run here).
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement;

public struct Scene;

public enum LoadSceneMode
{
    Single
}

public static class SceneManager
{
    public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

    // Takes effect at the end of the frame.
    public static void LoadScene(string sceneName) => EngineHost.pendingScene = sceneName;

    internal static void Loaded()
    {
        foreach (var handler in sceneLoaded?.GetInvocationList() ?? Array.Empty<Delegate>())
        {
            try
            {
                ((UnityAction<Scene, LoadSceneMode>)handler)(new Scene(), LoadSceneMode.Single);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
