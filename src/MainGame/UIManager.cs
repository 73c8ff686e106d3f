/*
 * Reacts to the level manager's game-over, pause, continue and level-success events by showing or
 * hiding the matching panel, and exposes those panels through a static instance. Game over waits
 * 0.6 seconds, then shows the score panel in endless mode or the level-failed panel in level mode.
 * The score panel starts from the stored best score, may be raised later when a score arrives
 * through a callback, and asks for a player name when the current score reaches the best.
 */
using UnityEngine;

namespace MainGame {

	public class UIManager : MonoBehaviour {

		#region serializedVariables
		[SerializeField]
		private GamePlayPanel _gamePlayPanel;
		[SerializeField]
		private GameOverPanel _gameOverPanel;
		[SerializeField]
		private EnterNamePanel _enterNamePanel;
		[SerializeField]
		private PausePanel _pausePanel;
		[SerializeField]
		private LevelFailedPanel _levelFailedPanel;
		[SerializeField]
		private LevelSuccessPanel _levelSuccessPanel;
		#endregion
		#region properties
		public static UIManager instance { get; private set; }
		public GamePlayPanel gamePlayPanel {
			get { return _gamePlayPanel; }
		}
		public GameOverPanel gameOverPanel {
			get { return _gameOverPanel; }
		}
		public PausePanel pausePanel {
			get { return _pausePanel; }
		}
		public EnterNamePanel enterNamePanel {
			get { return _enterNamePanel; }
		}
		public LevelFailedPanel levelFailedPanel {
			get { return _levelFailedPanel; }
		}
		public LevelSuccessPanel levelSuccessPanel {
			get { return _levelSuccessPanel; }
		}
		LevelManager levelManager {
			get { return LevelManager.instance; }
		}
		#endregion
		#region methods

		#region mono
		void Awake() {
			instance = this;
		}
		void Start() {
			gamePlayPanel.gameLoadState = levelManager.gameLoadState;

            // The key records that help was shown, so the help panel opens only on the first run
            // that finds no such key.
            if (!PlayerPrefs.HasKey("helpshown"))
            {
                PlayerPrefs.SetInt("helpshown", 1);
                SharedUIManager.helpPanel.Show();
            }
		}
		void OnEnable() {
			LevelManager.OnGameOver += OnGameOver;
			LevelManager.OnGamePaused += OnGamePaused;
			LevelManager.OnGameContinued += OnGameContinue;
			LevelManager.OnLevelSuccess += OnLevelSuccess;
		}
		void OnDisable() {
			LevelManager.OnGameOver -= OnGameOver;
			LevelManager.OnGamePaused -= OnGamePaused;
			LevelManager.OnGameContinued -= OnGameContinue;
			LevelManager.OnLevelSuccess -= OnLevelSuccess;
		}
		#endregion
		#region private
		void OnGameOver() {
			if (GameManager.gameType == GameType.ENDLESS) {
				// Invoke finds the method by its name string, so renaming ShowGameOverPanel or
				// ShowLevelFailedPanel would stop the panel from opening without any compile
				// error.
				Invoke("ShowGameOverPanel", 0.6f);
			}
			else if (GameManager.gameType == GameType.LEVELS) {
				Invoke("ShowLevelFailedPanel", 0.6f);
			}
		}
		void OnGamePaused() {
			ShowPausedPanel();
		}
		void OnGameContinue() {
			HidePausedPanel();
		}
		void OnLevelSuccess() {
			ShowLevelSuccessPanel();
		}
		#region showhide
		void ShowPausedPanel() {
			pausePanel.active = true;
		}
		void HidePausedPanel() {
			pausePanel.active = false;
		}
		void ShowGameOverPanel() {
			// The callback may arrive later with another best score; it only raises the panel's
			// shown best and never lowers it.
			float bestScore = GameManager.GetBestScore(score => {
				Debug.Log("revaled score:" + score);
				if (gameOverPanel != null) {
					var vm = gameOverPanel.viewModel;
					if (score > vm.bestScore) {
						vm.bestScore = score;
						gameOverPanel.viewModel = vm;
					}
				}
			});
			bestScore = Mathf.Max(bestScore, levelManager.score);

		    Debug.Log(AdsManager.HasVideoAds);

            gameOverPanel.viewModel = new GameOverPanel.ViewModel{
				score = levelManager.score, 
				bestScore = bestScore, 
				ableToContinue = AdsManager.HasVideoAds && levelManager.gameIterationCount <= AdsManager.adsSetting.maxGameOverCanBeContinue
			};
			gameOverPanel.active = true;

			// bestScore already includes the current score, so this holds when the score ties or
			// beats the stored best; the best score is saved whether or not a name is entered.
			if (levelManager.score >= bestScore) {
				enterNamePanel.OpenForResult(success => {
					if (success) {
						PrefManager.SetPlayerName(enterNamePanel.playerName);
					}
					GameManager.SetBestScore(bestScore);
				}, PrefManager.GetPlayerName());
			}
		}
		void ShowLevelFailedPanel() {
			levelFailedPanel.active = true;
		}
		void ShowLevelSuccessPanel() {
			levelSuccessPanel.active = true;
		}
		#endregion
		#endregion
		#endregion
	}
}
