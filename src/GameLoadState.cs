/// <summary>
/// Whether a game starts fresh or resumes from a saved ruler score.
/// </summary>
public enum GameLoadState {
	NEW,
	RESUME
}
