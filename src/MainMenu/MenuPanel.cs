using UnityEngine;
using UnityEngine.UI;
namespace MainMenu
{
	public class MenuPanel : MonoBehaviour 
	{
		[SerializeField] private Button noAdsButton;

		private void Start()
		{
			if (PrefManager.IsNoAds())
			{
				if (noAdsButton != null)
				{
					noAdsButton.gameObject.SetActive(false);
				}
			}
		}

		public void OnClickLoadRandomGame()
		{
			GameManager.LoadTheGame(false, CreateType.RANDOM, GameLoadState.NEW, 0f);
		}

		public void OnClickLoadPredefinedGame()
		{
			GameManager.LoadTheGame(false, CreateType.PRE_DEFINED, GameLoadState.NEW, 0f);
		}

		public void OnClickCharacterButton()
		{
			SharedUIManager.ballSelectionPanel.Show(true, null);
		}

		public void OnClickLeadersBoardButton()
		{
			SharedUIManager.leaderBoardPanel.Show(false, null);
		}

		public void OnClickCreditsButton()
		{
			SharedUIManager.creditsPanel.Show(null);
		}

		public void OnClickHelpButton()
		{
			SharedUIManager.helpPanel.Show (null);
		}

		public void OnClickLevelsButton()
		{
			SharedUIManager.levelsPanel.Show (null);
		}

		public void OnClickBarsButton()
		{
			SharedUIManager.barSelectionPanel.Show(false, null);
		}
	}
}
