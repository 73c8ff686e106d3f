/// <summary>
/// Options for how LevelCreator builds the board: random or pre-defined.
/// </summary>
public enum CreateType {
	RANDOM,
	PRE_DEFINED
}
