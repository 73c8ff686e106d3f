/// <summary>
/// Starts and stops a sound; AudioPlayer implements it over an AudioSource.
/// </summary>
public interface IAudioController {
	void Play();
	void Stop();
}
