/*
 * Keeps one persistent object that serves the ball and bar catalogues, the ads and sound settings
 * and the level list. Each settings asset is loaded from Resources by its default name when none
 * is assigned. Init copies the ball and bar lists into static properties and sets the Inilized
 * flag that other managers wait on. Static helpers look up items by id with a fallback to id "0",
 * report whether an item is locked, and unlock items by spending coins.
 */
using Firebase.Analytics;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

public class ResourceManager : MonoBehaviour, IInitializable {
	public static Action<Model.IItem> OnItemUpdated;

	[Tooltip("Ball Scriptable.Leave it as null to Load the file from Resources")]
	[SerializeField]
	private BallsScriptable _ballsScriptable;

	[Tooltip("Bar Scriptable.Leave it as null to Load the file from Resources")]
	[SerializeField]
	private BarsScriptable _barsScriptable;

	[Tooltip("Ads Setting.Leave it as null to Load the file from Resources")]
	[SerializeField]
	private AdsSetting _adsSetting;

	[Tooltip("Sound Setting.Leave it as null to Load the file from Resources")]
	[SerializeField]
	private SoundSetting _soundSetting;

	[SerializeField]
	private Levels.LevelList _levelList;

	public static ResourceManager instance { get; private set; }
	public static bool Inilized => instance.inilized;
	public bool inilized { get; private set; }

	public static IEnumerable<Model.IBall> balls { get; private set; }
	public static IEnumerable<Model.IBar> bars { get; private set; }
	public static AdsSetting adsSetting {
		get {
			if (instance._adsSetting == null) {
				// Loaded lazily and cached on the instance, so only the first read goes to
				// Resources.
				instance._adsSetting = Resources.Load<AdsSetting>(AdsSetting.DEFAULT_NAME);
			}

			return instance._adsSetting;
		}
	}
	public static SoundSetting soundSetting {
		get {
			if (instance._soundSetting == null) {
				instance._soundSetting = Resources.Load<SoundSetting>(SoundSetting.DEFAULT_NAME);
			}

			return instance._soundSetting;
		}
	}
	public static Levels.LevelList levelList => instance._levelList;

	private static BallsScriptable ballsScriptable {
		get {
			if (instance._ballsScriptable == null) {
				instance._ballsScriptable = Resources.Load<BallsScriptable>(BallsScriptable.DEFAULT_FILE_NAME);
			}

			return instance._ballsScriptable;
		}
	}

	private static BarsScriptable barsScriptable {
		get {
			if (instance._barsScriptable == null) {
				instance._barsScriptable = Resources.Load<BarsScriptable>(BarsScriptable.DEFAULT_FILE_NAME);
			}

			return instance._barsScriptable;
		}
	}

	private void Awake()
	{
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(instance);
		} else if (instance != this) {
			Destroy(gameObject);
		}

		Init();
	}

	private void Start()
	{
	}

	public static void UnLockTheItem(Model.IItem item, Action<Model.IItem, bool> OnCompleted)
	{
		// Items that are already unlocked, or not premium, report false without spending anything.
		if (IsItemLock(item)) {
			var price = ((item as Model.IPremiumItem).price);
			// AddCoins with a negative price reports whether the spend went through; only then is
			// the item unlocked and the purchase logged to Firebase Analytics.
			var success = PrefManager.AddCoins(-price);
			if (success) {
				PrefManager.SetItemLocked(item.id, false);
				OnCompleted?.Invoke(item, true);
				FirebaseAnalytics.LogEvent("bought_item", "item", item.id);
			} else {
				OnCompleted?.Invoke(item, false);
			}
		} else {
			OnCompleted?.Invoke(item, false);
		}
	}

	public static Model.IBall GetBallForId(string id)
	{
		var ballList = new List<Model.IBall>(balls);
		Debug.Log("Request ball:" + id);
		// An unknown id resets the stored selection to "0" and returns that ball, or null if no
		// ball has id "0".
		var ball = ballList.Find((b) => b.id == id);
		if (ball == null) {
			PrefManager.SetSelectedBall("0");
			ball = ballList.Find((b) => b.id == "0");
		}

		return ball;
	}
	 
	public static Model.IBar GetBarForId(string id)
	{
		var barList = new List<Model.IBar>(bars);
		Debug.Log("Request bar:" + id);
		// Same fallback as for balls: an unknown id stores "0" as the selected bar.
		var bar = barList.Find((b) => b.id == id);
		if (bar == null) {
			PrefManager.SetSelectedBar("0");
			bar = barList.Find((b) => b.id == "0");
		}

		return bar;
	}

	public static bool IsItemLock(Model.IItem item)
	{
		if (item.productType == Model.ProductAvailability.PREMIUM) {
			return PrefManager.IsItemLocked(item.id);
		} else {
			return false;
		}
	}

	public static void UpdateAdSettings(float interstitialTime)
	{
		// Changes the field on the shared settings asset in memory; PlayInterstitial reads it as
		// the interstitial time gap.
		adsSetting._minTimeBetweenAdsInterstial = interstitialTime;
		Debug.Log("set interstitial time");
	}

	public void Init()
	{
		// Once this instance has filled the lists, later calls return at once.
		if (inilized) return;
		balls = ballsScriptable.balls;
		bars = barsScriptable.bars;
		inilized = true;
	}
}
