/*
 * Shows the daily rewards list, building one tile per reward from the DailyRewards asset when
 * shown and destroying them when hidden, so reopening never stacks duplicates.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardsPanel : MonoBehaviour
{
    [SerializeField]
    private DailyRewards dailyRewardManager;

    [SerializeField]
    private DailyRewardTileUI dailyRewardTilePrefab;

    [SerializeField]
    private RectTransform contentPanel;

    public void Show(System.Action OnFinished = null)
    {
        gameObject.SetActive(true);
        if(OnFinished != null)
        {
            OnFinished();
        }
        // Runs after OnFinished, so the callback sees the panel before its tiles exist.
        LoadRewards();
    }

    private void LoadRewards()
    {
        if(dailyRewardManager != null)
        {
            var dailyLogins = PrefManager.GetDailyLogins();

            DailyRewardTileUI uiInstance = null;
            for (int i = 0; i < dailyRewardManager.rewards.Length; i++)
            {
                uiInstance = Instantiate<DailyRewardTileUI>(dailyRewardTilePrefab);
                // Days are labelled from 0, and only the tile whose index equals the login count
                // is passed true: with 3 rewards and 1 login, Day 1.
                uiInstance.Setup( (dailyLogins == i), "Day " + i, dailyRewardManager.rewards[i]);
                uiInstance.transform.SetParent(contentPanel.transform, false);
            }

            uiInstance = Instantiate<DailyRewardTileUI>(dailyRewardTilePrefab);
            // Passed true once logins reach the reward count, e.g. 3 or more of 3, when no day
            // tile is.
            uiInstance.Setup(dailyLogins >= dailyRewardManager.rewards.Length, "Further on", dailyRewardManager.continuedReward);
            uiInstance.transform.SetParent(contentPanel.transform, false);
        }
    }

    private void ClearRewards()
    {
        foreach(Transform t in contentPanel.transform)
        {
            Destroy(t.gameObject);
        }
    }

    public void OnClickBackButton()
    {
        Hide();
    }

    public void Hide(System.Action OnFinished = null)
    {
        gameObject.SetActive(false);
        if (OnFinished != null)
        {
            OnFinished();
        }
        ClearRewards();
    }
}
