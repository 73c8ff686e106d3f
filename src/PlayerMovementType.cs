/// <summary>
/// The input controllers report LEFT and RIGHT; the player tilts on LEFT_UP and RIGHT_UP.
/// </summary>
public enum PlayerMovementType {
	NONE,
	LEFT_UP,
	RIGHT_UP,
	LEFT = LEFT_UP,
	RIGHT = RIGHT_UP
}
