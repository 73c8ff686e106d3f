/*
 * Holds the background music clips and the music start and stop flags as one persistent instance
 * that survives scene loads.
 */
using UnityEngine;

public class SoundSetting : MonoBehaviour
{
    public const string DEFAULT_NAME = "SoundSettings";

    [SerializeField]
    private AudioClip[] _bgAudioClips;
    [SerializeField]
    private AudioClip _bgMenuClip;
    [SerializeField]
    private bool _startTheMusicAtGameStart;
    [SerializeField]
    private bool _stopTheMusicAtGameOver = false;

    public static SoundSetting instance
    {
        get;
        private set;
    }

    /// <summary>
    /// These getters read from the static instance, not from this object, so even a copy about to
    /// be destroyed reports the surviving instance's settings.
    /// </summary>
    public AudioClip[] bgAudioClips
    {
        get { return instance._bgAudioClips; }
    }
    public AudioClip bgMenuClip
    {
        get { return instance._bgMenuClip; }
    }
    public bool startTheMusicAtGameStart
    {
        get { return instance._startTheMusicAtGameStart; }
    }
    public bool stopTheMusicAtGameOver
    {
        get { return instance._stopTheMusicAtGameOver; }
    }

    #region MonoBehaviour
    void Awake()
    {
        // Same keep-first pattern as the shared UI manager: later copies destroy themselves.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(instance);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }
    #endregion
}
