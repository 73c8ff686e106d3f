/// <summary>
/// ENDLESS is the name the game-over panel reads for the ARCADE game that GameManager starts.
/// </summary>
public enum GameType {
	ARCADE,
	LEVELS,
	ENDLESS = ARCADE
}
