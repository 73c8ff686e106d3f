/*
 * Reads and writes the game's saved settings and progress through PlayerPrefs, one static getter
 * and setter pair per key. Booleans are stored as 0 or 1 ints, dates as invariant-culture strings,
 * and the control mode as its enum int. Coin changes go through AddCoins, which refuses to go
 * negative and raises OnCoinChanged after saving. Level locks combine a per-level flag from
 * ResourceManager.levelList with saved unlock keys.
 */
using System;
using System.Globalization;
using UnityEngine;

public class PrefManager
{
    public static event Action OnCoinChanged;

    public const string ITEM_LOCKED_PREFIX = "item_locked";
    public const string SELECTED_BALL = "selected_ball";
    public const string SELECTED_BAR = "selected_bar";
    public const string BEST_SCORE = "best_score";
    public const string MUSIC = "music";
    public const string SOUND_EFFECTS = "sound";
    public const string CONTROLLER = "controller";
    public const string PLAYER_NAME = "player_name";
    public const string FIREBASE_ID = "firebase_id";
    public const string LAST_START_DAY = "last_start";
    public const string DAILY_LOGINS = "daily_logins";
    public const string NOADS = "noads";
    public const string LEVEL_UNLOCK = "lvl-unlock-";
    public const string COINS = "coins";
    
    /// <summary>
    /// The stored flag means unlocked: a missing key reads as 0, so every item starts locked until
    /// SetItemLocked writes 1.
    /// </summary>
    public static bool IsItemLocked(string id)
    {
        return PlayerPrefs.GetInt(ITEM_LOCKED_PREFIX + id, 0) == 0;
    }

    /// <summary>
    /// The default false unlocks, so SetItemLocked(id) on its own marks the item as unlocked.
    /// </summary>
    public static void SetItemLocked(string id, bool locked = false)
    {
        PlayerPrefs.SetInt(ITEM_LOCKED_PREFIX + id, locked ? 0 : 1);
    }

    public static string GetSelectedBall()
    {
        return PlayerPrefs.GetString(SELECTED_BALL, "0");
    }

    public static void SetSelectedBall(string id)
    {
        PlayerPrefs.SetString(SELECTED_BALL, id);
    }
    
    public static string GetSelectedBar()
    {
        return PlayerPrefs.GetString(SELECTED_BAR, "0");
    }

    public static void SetSelectedBar(string id)
    {
        PlayerPrefs.SetString(SELECTED_BAR, id);
    }

    public static DateTime GetLastDayStart()
    {
        // The far-past default makes a first launch look like a new day. ParseExact throws
        // FormatException if the stored string does not match the format written by
        // SetLastDayStart.
        return DateTime.ParseExact(PlayerPrefs.GetString(LAST_START_DAY, "1990-01-01 00:00:00"), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
    }

    public static void SetLastDayStart(DateTime time)
    {
        PlayerPrefs.SetString(LAST_START_DAY, time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
    }

    public static int GetDailyLogins()
    {
        return PlayerPrefs.GetInt(DAILY_LOGINS, 0);
    }

    public static void SetDailyLogins(int nr)
    {
        PlayerPrefs.SetInt(DAILY_LOGINS, nr);
    }
    
    public static void SetBestScore(float score)
    {
        PlayerPrefs.SetFloat(BEST_SCORE, score);
    }

    public static float GetBestScore()
    {
        return PlayerPrefs.GetFloat(BEST_SCORE, 0);
    }
    
    public static ControlMode GetControlMode()
    {
        // Defaults to Screen when no choice has been saved.
        return (ControlMode)PlayerPrefs.GetInt(CONTROLLER, (int)ControlMode.Screen);
    }

    public static void SetControlMode(ControlMode mode)
    {
        PlayerPrefs.SetInt(CONTROLLER, (int) mode);
    }
    
    public static bool IsMusic()
    {
        // Music and sound effects default to on when their key is absent.
        return PlayerPrefs.GetInt(MUSIC, 1) == 1;
    }

    public static void SetMusic(bool on)
    {
        PlayerPrefs.SetInt(MUSIC, on ? 1 : 0);
    }

    public static bool IsSoundEffects()
    {
        return PlayerPrefs.GetInt(SOUND_EFFECTS, 1) == 1;
    }

    public static void SetSoundEffects(bool on)
    {
        PlayerPrefs.SetInt(SOUND_EFFECTS, on ? 1 : 0);
    }

    public static void SetPlayerName(string name)
    {
        PlayerPrefs.SetString(PLAYER_NAME, name);
    }

    public static string GetPlayerName()
    {
        return PlayerPrefs.GetString(PLAYER_NAME, string.Empty);
    }

    public static void SetFireBaseId(string id)
    {
        PlayerPrefs.SetString(FIREBASE_ID, id);
    }

    public static string GetFirebaseId()
    {
        return PlayerPrefs.GetString(FIREBASE_ID, string.Empty);
    }

    public static bool IsNoAds()
    {
        return PlayerPrefs.GetInt(NOADS, 0) == 1;
    }

    public static void SetNoAds(bool on)
    {
        PlayerPrefs.SetInt(NOADS, on ? 1 : 0);
    }

    private static object coinLock = new object();

    public static int GetCoinCount()
    {
        return PlayerPrefs.GetInt(COINS, 0);
    }

    /// <summary>
    /// A negative ct spends coins. With 5 stored, AddCoins(-8) gives -3, so nothing is saved, no
    /// event fires and it returns false; AddCoins(-5) saves 0 and returns true. The lock keeps
    /// concurrent callers in this process from both reading the same old count.
    /// </summary>
    public static bool AddCoins(int ct)
    {
        lock (coinLock)
        {
            int coinCount = GetCoinCount();

            var newCoinCount = ct + coinCount;
            if (newCoinCount >= 0)
            {
                PlayerPrefs.SetInt(COINS, newCoinCount);
                if (OnCoinChanged != null)
                    OnCoinChanged();

                return true;
            }

            return false;
        }
    }

    public static bool IsLevelLocked(int id)
    {
        // Any id outside the list, or with no detail entry, counts as locked.
        if (id >= 0 && id < ResourceManager.levelList.Count && ResourceManager.levelList.m_Details[id] != null)
        {
            var key = LEVEL_UNLOCK + id.ToString();
            // A level is locked only if its detail marks it locked and no unlock key has been
            // saved; only the key's presence is checked, not its stored value.
            if (ResourceManager.levelList.m_Details[id].isLocked && !PlayerPrefs.HasKey(key))
                return true;
            else
                return false;
        }
        else
        {
            return true;
        }
    }

    public static void UnlockLevel(int id)
    {
        var key = LEVEL_UNLOCK + id.ToString();
        // IsLevelLocked looks only at whether this key exists; the id is not range-checked here.
        PlayerPrefs.SetInt(key, 1);
    }
}
