/*
 * Holds the game session settings in static properties that persist across scene loads, and loads
 * scenes through LoadLevel, which shows the shared loading panel first. Each load entry point sets
 * the mode, load state, iteration count and, for level play, the chosen level, then raises
 * OnLoadGame before the scene changes, so listeners can read the new values. Best scores are
 * stored in local prefs and on the server through FirebaseManager: the local value is returned at
 * once and the server value arrives later through a callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System;
using System.Linq;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager instance { get; private set; }

    public static CreateType createType { get; private set; }

    public static GameType gameType { get; private set; }

    public static GameLoadState gameLoadState { get; private set; }

    public static Levels.LevelDetails level { get; private set; }

    public static float lastRulerScore { get; private set; }

    public static int gameIterationCount { get; private set; }

    public static event Action OnReplay;

    public static event Action OnBackToMenu;

    public static event Action<bool> OnLoadGame;

    /// <summary>
    /// Raises the local best at once if the score beats it, then checks the server value
    /// separately, so the two can differ until the server replies.
    /// </summary>
    public static void SetBestScore(float score, string name = null, Action OnFinished = null)
    {
        if (PrefManager.GetBestScore() < score)
        {
            PrefManager.SetBestScore(score);
        }
        // The server copy is written only when the score beats the server's own best, and
        // OnFinished runs after that reply either way.
        GetBestScore(s =>
        {
            if (score > s)
            {
                FirebaseManager.instance.SaveBestScore(score, name ?? PrefManager.GetPlayerName());
            }
            OnFinished?.Invoke();
        });
    }

    /// <summary>
    /// Returns the local prefs value straight away; the server value reaches only the callback and
    /// does not change the return.
    /// </summary>
    public static float GetBestScore(Action<float> OnUpdatedFromServer = null)
    {
        FirebaseManager.instance.GetBestScore(score =>
        {
            Debug.Log("Saved score:" + score);
            OnUpdatedFromServer?.Invoke(score);
        });

        return PrefManager.GetBestScore();
    }

    public static void LoadLeadersBoard(Action<bool, IEnumerable<User>> OnComplete)
    {
        FirebaseManager.instance.LoadLeadersBoard(OnComplete);
    }

    /// <summary>
    /// Keeps the first instance alive across scene loads and destroys any later copy.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(instance);
        }
        else if(instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Resets only the run counters; createType, gameType and level stay as the last load set them.
    /// </summary>
    public static void Replay()
    {
        GameManager.lastRulerScore = 0;
        GameManager.gameLoadState = GameLoadState.NEW;
        GameManager.gameIterationCount = 1;
        OnReplay?.Invoke();
        OnLoadGame?.Invoke(true);
        LoadLevel("Main");
    }

    /// <summary>
    /// Keeps every static setting unchanged and only reloads the main scene, passing false to
    /// listeners.
    /// </summary>
    public static void NextLevel()
    {
        OnLoadGame?.Invoke(false);
        LoadLevel("Main");
    }

	public static void BackToMenu()
	{
        OnBackToMenu?.Invoke();
        LoadLevel("MainMenu");
	}

    public static void LoadTheGame(bool replay = false, CreateType createType = CreateType.PRE_DEFINED,  GameLoadState state = GameLoadState.NEW, float lastRulerVal = 0)
    {
        GameManager.createType = createType;
        GameManager.gameType = GameType.ARCADE;
        GameManager.lastRulerScore = lastRulerVal;
        GameManager.gameLoadState = state;
        // A RESUME adds one to the count and any other state resets it to 1. For example, NEW,
        // RESUME, RESUME gives 1, 2, 3.
        GameManager.gameIterationCount = (GameManager.gameLoadState == GameLoadState.RESUME) ? GameManager.gameIterationCount + 1 : 1;
        OnLoadGame?.Invoke(replay);
        LoadLevel("Main");
    }
    public static void LoadLevelGame(Levels.LevelDetails level, bool replay = false)
    {
        GameManager.level = level;
        GameManager.createType = CreateType.PRE_DEFINED;
        GameManager.gameType = GameType.LEVELS;
        GameManager.lastRulerScore = 0;
        GameManager.gameLoadState = GameLoadState.NEW;
        GameManager.gameIterationCount = 1;
        OnLoadGame?.Invoke(replay);
        LoadLevel("Main");
    }

    /// <summary>
    /// unlockId is used as an index into the level list; an out-of-range index or an empty entry
    /// falls back to the menu.
    /// </summary>
    public static void LoadNextLevel()
    {
        if(level.unlockId >= 0 && level.unlockId < ResourceManager.levelList.m_Details.Count)
        {
            var nextLevel = ResourceManager.levelList.m_Details[level.unlockId];
            if(nextLevel != null)
            {
                LoadLevelGame(nextLevel);
            }
            else
            {
                BackToMenu();
            }
        }
        else
        {
            BackToMenu();
        }
    }

    /// <summary>
    /// The loading panel is shown before the scene load call so it is up during the switch.
    /// </summary>
    public static void LoadLevel(string sceneName)
    {
        SharedUIManager.loadingPanel.Show();
        SceneManager.LoadScene(sceneName);
    }
}
