/// <summary>
/// Names two kinds of game audio: sound effects and music.
/// </summary>
public enum AudioType {
	EFFECTS,
	MUSIC
}
