/*
 * Game-over panel whose view model setter writes the score and best texts and shows the continue
 * button only when continuing is allowed. Its button handlers call the game manager for replay or
 * menu, start a share coroutine, or play a rewarded video and continue the level only on success.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverPanel : MonoBehaviour {
	[SerializeField] private Text scoreTxt;
	[SerializeField] private Text bestTxt;
	[SerializeField] private Button continueBtn;

	private ViewModel _viewModel;

	public ViewModel viewModel {
		get { return _viewModel; }
		set {
			_viewModel = value;
			// The N format groups digits and adds decimals in the current culture, for example
			// 1,234.00 for 1234.
			scoreTxt.text = string.Format("{0:N}", viewModel.score);
			bestTxt.text = string.Format("{0:N}", viewModel.bestScore);
			continueBtn.gameObject.SetActive(viewModel.ableToContinue);
		}
	}

	public bool active {
		get => gameObject.activeSelf;
		set => gameObject.SetActive(value);
	}

	public void OnClickContinue()
	{
		AdsManager.ShowVideoAds((bool success) => {
			if (success) {
				LevelManager.instance.LoadContinueGame();
			}
		});
	}

	public void OnClickMainMenuButton()
	{
		GameManager.BackToMenu();
	}

	public void OnClickReplayButton()
	{
		GameManager.Replay();
	}

	public void OnClickShareButton()
	{
		StartCoroutine(GeneralButtons.ShareButton());
	}

	public struct ViewModel {
		public float score { get; set; }
		public float bestScore { get; set; }
		public bool ableToContinue { get; set; }
	}
}
