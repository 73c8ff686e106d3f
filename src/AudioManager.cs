/*
 * Keeps one persistent audio object that holds the click and music clips and gates playback on the
 * stored sound-effect and music settings. PlayIfSound adds a controller to a list before playing
 * it. StopIfSound stops only controllers found in that list and removes them. One-shot clips go
 * through PlayClipIfSound, played at a given point or at the main camera's position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour {
	[SerializeField] private AudioClip clickClip;
	[SerializeField] private AudioClip bgMusic;

	public static AudioManager instance {get;private set; }

	public static AudioClip ON_CLICK_CLIP => instance.clickClip;

	public static AudioClip BG_MUSIC => instance.bgMusic;

	public static bool hasSoundEffect => PrefManager.IsSoundEffects();

	public static bool hasMusic => PrefManager.IsMusic();

	private readonly List<IAudioController> audioControllers = new List<IAudioController>();

	private void Awake()
	{
		Debug.Log("AudioManager/Awake");
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(instance);
		} else if (instance != this) {
			Destroy(gameObject);
		}
	}

	private void OnEnable()
	{
		LevelManager.OnGameStart += OnGameStart;
	}

	private void OnDisable()
	{
		LevelManager.OnGameStart -= OnGameStart;
	}

	private void OnGameStart()
	{
	}

	public static void PlayIfSound(IAudioController audioController, AudioType type = AudioType.EFFECTS)
	{
		// The type picks which setting is checked; when that setting is off, nothing is registered
		// or played.
		if ((type == AudioType.EFFECTS && !hasSoundEffect) ||
			(type == AudioType.MUSIC && !hasMusic)) {
			return;
		}

		var list = instance.audioControllers;
		// The Contains check keeps each controller in the list once, however often it is played.
		if (list.Contains(audioController) == false) {
			list.Add(audioController);
		}

		audioController.Play();
	}

	public static void PlayClipIfSound(AudioClip clip,Vector3? position=null)
	{
		Debug.Log(hasSoundEffect);
		if (hasSoundEffect == false) return;
		var pos = position == null ? Camera.main.transform.position : position.Value;
		AudioSource.PlayClipAtPoint(clip, pos);
	}

	public static void StopIfSound(IAudioController audioController, AudioType type = AudioType.EFFECTS)
	{
		// With the matching setting off this returns early, so the controller is neither stopped
		// nor removed from the list.
		if ((type == AudioType.EFFECTS && !hasSoundEffect) ||
			(type == AudioType.MUSIC && !hasMusic)) {
			return;
		}

		var list = instance.audioControllers;

		if (list.Contains(audioController)) {
			list.Remove(audioController);
			audioController.Stop();
		}
	}
}
