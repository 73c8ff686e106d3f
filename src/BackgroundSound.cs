/*
 * Plays one randomly chosen background clip through the attached AudioSource while it listens to
 * LevelManager's game start and game over events. Depending on the sound settings, the music
 * starts in Start or at game start, and it can stop at game over.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class BackgroundSound : MonoBehaviour {

	AudioSource audioSource;
    AudioPlayer player;

	SoundSetting soundSetting { get { return ResourceManager.soundSetting; } }

	void Awake() {
		audioSource = GetComponent<AudioSource>();
        player = new AudioPlayer(audioSource);
	}

	void OnEnable() {
		LevelManager.OnGameStart += OnGameStart;
		LevelManager.OnGameOver += OnGameOver;
	}

	void OnDisable() {
		LevelManager.OnGameStart -= OnGameStart;
		LevelManager.OnGameOver -= OnGameOver;
	}

	void OnGameOver() {
		if(soundSetting.stopTheMusicAtGameOver) {
			AudioManager.StopIfSound(player, AudioType.MUSIC);
		}
	}

	void OnGameStart() {
		if(!audioSource.isPlaying) AudioManager.PlayIfSound(player, AudioType.MUSIC);
	}

	void Start() {

		// Integer Random.Range excludes its upper bound, so any index from 0 to Length-1 can be
		// picked.
		audioSource.clip = soundSetting.bgAudioClips[Random.Range(0, soundSetting.bgAudioClips.Length)];

		if(!soundSetting.startTheMusicAtGameStart) {
			AudioManager.PlayIfSound(player, AudioType.MUSIC);
		}
	}
}
