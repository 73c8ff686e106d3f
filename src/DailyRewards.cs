/*
 * Grants a daily coin reward at start, using the stored last-day time and login streak. A gap of
 * exactly one whole day extends the streak, and past the end of the array the continued reward is
 * used. A longer gap resets the streak and uses the first reward. Coins are added 0.3 seconds
 * after the panel is shown.
 */
using System;
using UnityEngine;

public class DailyRewards : MonoBehaviour {
	[SerializeField]
	public int[] rewards;

	[SerializeField]
	public int continuedReward;

	private int toReward;

	private void Start()
	{
		DateTime now = DateTime.Now;
		DateTime last = PrefManager.GetLastDayStart();
		Debug.Log(now.Subtract(last).Days);
		// Days counts whole days, so 30 or 47 hours give 1 while anything under 24 hours gives 0
		// and grants nothing.
		if (now.Subtract(last).Days == 1) {
			Debug.Log("exactly one day since last time");
			PrefManager.SetLastDayStart(now);

			int logins = PrefManager.GetDailyLogins();
			// A negative stored count starts the streak at 1; otherwise it grows by one.
			if (logins < 0) {
				logins = 1;
			} else {
				logins++;
			}

			PrefManager.SetDailyLogins(logins);
			SharedUIManager.dailyRewardPanel.Show();
			if (logins >= rewards.Length) {
				toReward = continuedReward;
			} else {
				toReward = rewards[logins];
			}

			Invoke("PerformReward", 0.3f);

		} else if (now.Subtract(last).Days > 1) {
			//You missed a day so it will start from the beginning.
			PrefManager.SetDailyLogins(0);
			SharedUIManager.dailyRewardPanel.Show();
			PrefManager.SetLastDayStart(now);
			if (rewards.Length > 0) {
				toReward = rewards[0];
			} else {
				toReward = continuedReward;
			}

			Invoke("PerformReward", 0.3f);
		}
	}

	private void PerformReward()
	{
		PrefManager.AddCoins(toReward);

		toReward = 0;
	}
}
