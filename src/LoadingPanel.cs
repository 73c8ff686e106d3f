using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Shown while GameManager loads a scene; hides itself once that scene has loaded.
/// </summary>
public class LoadingPanel : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
        gameObject.SetActive(false);
    }
}
