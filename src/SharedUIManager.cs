/*
 * Holds the shared menu panels and exposes each through a static property, as a single instance
 * that survives scene loads.
 */
using UnityEngine;

public class SharedUIManager : MonoBehaviour {
	#region serializedVariables
	[SerializeField]
	private LoadingPanel _loadingPanel;
	[SerializeField]
	private BallSelectionPanel _ballSelectionPanel;
	[SerializeField]
	private BarSelectionPanel _barSelectionPanel;
	[SerializeField]
	private LeaderBoardPanel _leaderBoardPanel;
	[SerializeField]
	private CreditsPanel _creditsPanel;
	[SerializeField]
	private HelpPanel _helpPanel;
	[SerializeField]
	private LevelsPanel _levelsPanel;
    [SerializeField]
    private DailyRewardsPanel _dailyRewardPanel;
    [SerializeField]
    private NotificationPanel _notifciationPanel;
	#endregion
	#region properties
	public static SharedUIManager instance { get; private set; }
	/// <summary>
	/// Each accessor dereferences instance, so reading one before any Awake has run throws a
	/// NullReferenceException.
	/// </summary>
	public static LoadingPanel loadingPanel {
		get { return instance._loadingPanel; }
	}
	public static BallSelectionPanel ballSelectionPanel {
		get { return instance._ballSelectionPanel; }
	}
	public static BarSelectionPanel barSelectionPanel {
		get { return instance._barSelectionPanel; }
	}
	public static LeaderBoardPanel leaderBoardPanel {
		get { return instance._leaderBoardPanel; }
	}
	public static CreditsPanel creditsPanel {
		get { return instance._creditsPanel; }
	}
	public static HelpPanel helpPanel { 
		get { return instance._helpPanel; }
	}
	public static LevelsPanel levelsPanel {
		get { return instance._levelsPanel; }
	}
    public static DailyRewardsPanel dailyRewardPanel
    {
        get { return instance._dailyRewardPanel; }
    }
    public static NotificationPanel notifciationPanel
    {
        get { return instance._notifciationPanel; }
    }
	#endregion
	#region methods
	#region MonoBehaviour
	/// <summary>
	/// The first instance survives scene loads. Any later copy, such as one in a reloaded scene,
	/// destroys its whole GameObject, so the panels wired into the first instance stay in use.
	/// </summary>
	void Awake () {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(instance); 
		} else if (instance != this) {
			Destroy(gameObject);    
		}
	}
	#endregion
	#endregion
}
