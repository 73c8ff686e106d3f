/*
 * Plays the menu background clip through an AudioPlayer when the scene starts, if the music
 * setting allows it, and lets other code stop or restart it.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MenuSound : MonoBehaviour
{
    private AudioSource audioSource;
    private AudioPlayer player;

    private SoundSetting soundSetting
    {
        get { return ResourceManager.soundSetting; }
    }

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        player = new AudioPlayer(audioSource);
    }

    void Start()
    {
        audioSource.clip = soundSetting.bgMenuClip;
        AudioManager.PlayIfSound(player, AudioType.MUSIC);
    }

    public void StopMusic()
    {
        // Stops directly, without consulting the music setting.
        player.Stop();
    }

    public void StartMusic()
    {
        AudioManager.PlayIfSound(player, AudioType.MUSIC);
    }
}
