/*
 * Shows one day's entry in a daily reward list: a day label, the reward amount and a background
 * tint marking whether that day is active.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardTileUI : MonoBehaviour
{
	#region serializedVariables
	[SerializeField]
	private Text dayText;
    [SerializeField]
    private Text rewardText;

    [SerializeField]
    private Color rewardedColor;
    [SerializeField]
    private Color otherColor;
	#endregion
	#region variables
	private Image tileImage;
	#endregion

	#region events
	public event Action<BarTileUI> OnSelectionComplete;
	#endregion

	#region methods

	#region mono
	void Awake() 
	{
        tileImage = GetComponent<Image>();
	}
	#endregion
	#region public

	/// <summary>
	/// Uses the Image fetched in Awake, so it must run after Awake.
	/// </summary>
	public void Setup(bool active, string text, int reward)
    {
        if (active)
            tileImage.color = rewardedColor;
        else
            tileImage.color = otherColor;

        dayText.text = text;
        rewardText.text = reward.ToString();
    }
	#endregion
	#endregion
}
