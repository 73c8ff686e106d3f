using UnityEngine;

/// <summary>
/// A piece of the board that LevelCreator lays ahead of the player and removes behind it.
/// </summary>
public interface ICycleTile {
	Vector2 position { get; }
	float height { get; }
	void SetPosition(Vector2 position);
}
