using UnityEngine;
using Firebase.Analytics;
using UnityEngine.UI;

public class LevelFailedPanel : MonoBehaviour 
{
    [SerializeField] private Button skipButton;
    [SerializeField] private Text skipCostText;


    public bool active
    {
        get {return gameObject.activeSelf;}
        set {gameObject.SetActive(value);}
    }

    public void OnEnable()
    {
        var cost = GameManager.level.cost;
        skipCostText.text = cost.ToString();
        var nextLevelId = GameManager.level.unlockId;
        if (PrefManager.GetCoinCount () < cost || !PrefManager.IsLevelLocked(nextLevelId)) 
        {
            skipButton.interactable = false;
        } 
        else 
        {
            skipButton.interactable = true;
        }
    }

    public void OnClickMainMenuButton()
    {
        GameManager.BackToMenu();
    }

	public void OnClickReplayButton()
    {
        GameManager.Replay();
	}

    public void OnClickSkipButton()
    {
        int cost = GameManager.level.cost;
        if (PrefManager.AddCoins (-cost)) 
        {
            int nextLevelId = GameManager.level.unlockId;
            if ((nextLevelId >= 0) && (nextLevelId < ResourceManager.levelList.m_Details.Count) && (ResourceManager.levelList.m_Details [nextLevelId] != null))
            {
               if (PrefManager.IsLevelLocked(nextLevelId)) 
                {
                    PrefManager.UnlockLevel(nextLevelId);
                    FirebaseAnalytics.LogEvent("level_skipped","level",nextLevelId);
                }

                GameManager.LoadNextLevel();
            }
        }
    }
}
