/*
 * Start reads the game type, load state and create type from GameManager, places the player, and
 * points the ruler, level creator and camera at the player's transform. StartTheGame, pause and
 * continue move currentState through NONE, PLAYING and PAUSED, and while the state is PLAYING,
 * Update passes the player its ruler height every frame. GameOver and LevelFinished return the
 * state to NONE. LoadContinueGame reloads the game through GameManager with the current score as
 * the point to resume from.
 */
using System;
using Game;
using UnityEngine;

/// <summary>
/// Runs one game in the game scene: sets up the board for the game GameManager chose, starts,
/// pauses and ends it, and tells the rest of the scene through its static events.
/// </summary>
public class LevelManager : MonoBehaviour {
	/// <summary>
	/// How far below and above the player a continued game clears the holes.
	/// </summary>
	private const float CLEAR_DISTANCE_ON_RESUME = 2f;

	public enum State {
		NONE,
		PLAYING,
		PAUSED
	}

	#region serializedVariables
	[SerializeField]
	private Player player;
	[SerializeField]
	private LevelCreator levelCreator;
	[SerializeField]
	private Ruler ruler;
	[SerializeField]
	private CameraFollower cameraFollower;
	#endregion
	#region events
	public static event Action OnGameStart;
	public static event Action OnGameOver;
	public static event Action OnGamePaused;
	public static event Action OnGameContinued;
	public static event Action OnLevelSuccess;
	#endregion
	#region properties
	public static LevelManager instance { get; private set; }
	public State currentState { get; private set; }
	public GameLoadState gameLoadState {
		get { return GameManager.gameLoadState; }
	}
	public int gameIterationCount {
		get { return GameManager.gameIterationCount; }
	}
	/// <summary>
	/// The ruler value of the player's height.
	/// </summary>
	public float score {
		get { return ruler.GetRulerValueForWorldPosition(player.transform.position.y); }
	}
	#endregion
	#region methods
	#region mono
	void Awake() {
		instance = this;
	}
	void Start() {
		// This is set before the resume step below, which turns lastRulerScore back into a world y
		// through this same start point.
		ruler.startPoint = player.transform.position;
		// Only ARCADE games resume; a LEVELS game always starts at the player's scene position.
		bool resume = GameManager.gameType == GameType.ARCADE && gameLoadState == GameLoadState.RESUME;
		if (resume) {
			var position = player.transform.position;
			position.y = ruler.GetWorldPositionForRulerValue(GameManager.lastRulerScore);
			player.transform.position = position;
		}
		levelCreator.ruler = ruler;
		levelCreator.targetTransform = player.transform;
		levelCreator.createType = GameManager.createType;
		cameraFollower.target = player.transform;

		if (GameManager.gameType == GameType.LEVELS) {
			levelCreator.CreateLevel(GameManager.level.id);
			player.currentSpeedMode = Player.SpeedMode.FIXED;
			player.SetStartMoveSpeed(GameManager.level.speed);
		} else {
			player.currentSpeedMode = Player.SpeedMode.ARCADE;
			levelCreator.StartCreating();
			if (resume) {
				var y = player.transform.position.y;
				// Example: resuming at y = 50 clears objects from 48 to 52, around the spot where
				// the player reappears.
				levelCreator.ClearObjectWithIn(y - CLEAR_DISTANCE_ON_RESUME, y + CLEAR_DISTANCE_ON_RESUME);
			}
		}
	}
	void Update() {
		if (currentState == State.PLAYING) {
			player.SetHeight(score);
		}
	}
	#endregion
	#region public
	public void StartTheGame() {
		currentState = State.PLAYING;
		player.StartPlaying();
		OnGameStart?.Invoke();
	}
	public void OnPauseClicked() {
		// Pause accepts only PLAYING and continue only PAUSED, so repeated clicks raise no extra
		// events.
		if (currentState != State.PLAYING) return;
		currentState = State.PAUSED;
		player.Pause();
		OnGamePaused?.Invoke();
	}
	public void OnContinueClicked() {
		if (currentState != State.PAUSED) return;
		currentState = State.PLAYING;
		player.Continue();
		OnGameContinued?.Invoke();
	}
	public void GameOver() {
		currentState = State.NONE;
		player.StopPlaying();
		levelCreator.StopCreating();
		OnGameOver?.Invoke();
	}
	public void LevelFinished() {
		currentState = State.NONE;
		player.StopPlaying();
		// This unlocks the level named by the finished level's unlockId, not the finished level
		// itself.
		PrefManager.UnlockLevel(GameManager.level.unlockId);
		OnLevelSuccess?.Invoke();
	}
	public void LoadContinueGame() {
		// This passes RESUME and the current score, but Start resumes only ARCADE games, so a
		// LEVELS game reloaded this way starts over.
		GameManager.LoadTheGame(false, GameManager.createType, GameLoadState.RESUME, score);
	}
	#endregion
	#endregion
}
