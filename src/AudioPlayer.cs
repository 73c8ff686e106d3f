/*
 * Plays and stops the AudioSource handed to the constructor, behind the IAudioController calls.
 */
using UnityEngine;

public class AudioPlayer : IAudioController {
	private readonly AudioSource audioSource;

	public AudioPlayer(AudioSource audioSource)
	{
		this.audioSource = audioSource;
	}

	public void Play()
	{
		audioSource.Play();
	}

	public void Stop()
	{
		audioSource.Stop();
	}
}
