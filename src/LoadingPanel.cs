using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Shown while GameManager loads a scene; hides itself once that scene has loaded.
/// </summary>
public class LoadingPanel : MonoBehaviour
{
    public void Show(System.Action OnFinished = null)
    {
        gameObject.SetActive(true);
        SceneManager.sceneLoaded += OnSceneLoaded;
        if (OnFinished == null)
            return;
        OnFinished();
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
        gameObject.SetActive(false);
    }
}
