/*
 * Keeps one persistent ads object which, once the resource manager reports it is ready, requests a
 * banner. As the ads settings allow, it also requests an interstitial and a rewarded video, using
 * the Android ids from those settings. Replay and back-to-menu events from the game manager run
 * PlayInterstitial, which counts those events and checks count and time gaps before showing a
 * video first or, failing that, an interstitial. Closing an ad requests a fresh one, so one is
 * ready for the next turn. Requests and shows first check the stored no-ads flag, and buying the
 * no-ads product sets that flag and destroys the banner.
 */
using System;
using UnityEngine.Purchasing;
using UnityEngine;
using GoogleMobileAds.Api;

public class AdsManager : MonoBehaviour {
	/// <summary>
	/// Replay or menu events since the last video was shown, compared against the minimum game-over
	/// count for video.
	/// </summary>
	private int gameOverCountVideoAdsShowed;
	private int gameOverCountInterstialAdsShowed;
	/// <summary>
	/// Time.time of the last video shown; it starts at 0, so until the first show the gap is
	/// measured from startup.
	/// </summary>
	private float lastTimeVideoAdsShowed;
	private float lastTimeInterstialAdsShowed;

	private BannerView bannerView;
	private InterstitialAd interstitial;
	private RewardBasedVideoAd rewardBasedVideo;

	public static AdsManager instance { get; private set; }
	public static AdsSetting adsSetting => ResourceManager.adsSetting; 
	/// <summary>
	/// Whether a rewarded video is loaded; false when none was requested.
	/// </summary>
	public static bool HasVideoAds => instance.rewardBasedVideo != null && instance.rewardBasedVideo.IsLoaded();
	public static bool HasInterstialAds => instance.interstitial.IsLoaded();
	public static bool Inilized => instance.inilized;

	private string videoAdsId {
		get {
			return adsSetting.admobAndroidVideoId;
		}
	}
	private string interstialAdsId {
		get {
			return adsSetting.admobAndroidInterstitialId;
		}
	}
	private string bannerAdsId {
		get {
			return adsSetting.admobAndroidBannerId;
		}
	}

	private bool inilized;

	private void Awake()
	{
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(instance);
			// Init waits until ResourceManager.Inilized is true, because adsSetting is read
			// through ResourceManager.
			LateCall.Create().Call(() => ResourceManager.Inilized, Init);
		} else if (instance != this) {
			Destroy(gameObject);
		}
	}

	private void OnEnable()
	{
		GameManager.OnReplay += PlayInterstitial;
		GameManager.OnBackToMenu += PlayInterstitial;
	}

	private void OnDisable()
	{
		GameManager.OnReplay -= PlayInterstitial;
		GameManager.OnBackToMenu -= PlayInterstitial;
	}

	private void Init()
	{
		// The guard stops a second call from building another interstitial or requesting another
		// video.
		if (inilized) return;
		if (adsSetting.showInterstialAtGameComplete) RequestInterstitial();
		if (adsSetting.showVideoAtGameComplete) RequestRewardBasedVideo();
		RequestBanner();
		inilized = true;
	}

	public void LoadBanner(bool isReplay)
	{
		// A replay skips the request; otherwise RequestBanner shows the existing banner, or
		// creates and loads one.
		if (!isReplay) {
			Debug.Log("request banner");
			RequestBanner();
		}
	}

	public void HideBanner()
	{
		if (bannerView != null) {
			bannerView.Hide();
		}
	}

	public void DestroyBanner()
	{
		if (bannerView != null) {
			bannerView.Destroy();
		}
	}

    private void PlayInterstitial()
	{
		if (PrefManager.IsNoAds() == false) {
			Debug.Log("Trying to show ads");
			// Both counters advance on every event while ads are on, whichever ad is then shown.
			// The checks below use strictly greater, so with a minimum count of 2 the third event
			// is the first that can pass.
			gameOverCountInterstialAdsShowed++;
			gameOverCountVideoAdsShowed++;

			// The video wins when both kinds qualify. An interstitial is tried only when a video
			// condition fails, and only the kind that was shown has its counter and time reset.
			if (adsSetting.showVideoAtGameComplete && 
				HasVideoAds && 
				(gameOverCountVideoAdsShowed > adsSetting.minGameOverCountForVideo) && 
				((Time.time - lastTimeVideoAdsShowed) > adsSetting.minTimeBetweenAdsVideo)) {
					ShowVideoAds();
					gameOverCountVideoAdsShowed = 0;
					lastTimeVideoAdsShowed = Time.time;
			} else if (adsSetting.showInterstialAtGameComplete && 
				HasInterstialAds &&
				(gameOverCountInterstialAdsShowed > adsSetting.minGameOverCountForInterstial) && 
				((Time.time - lastTimeInterstialAdsShowed) > adsSetting.minTimeBetweenAdsInterstial)) {
				ShowInterstial();
				gameOverCountInterstialAdsShowed = 0;
				lastTimeInterstialAdsShowed = Time.time;
			}
		}
	}

	public static void ShowInterstial()
	{
		if (PrefManager.IsNoAds() == false && HasInterstialAds) {
			instance.interstitial.Show();
		}
	}

	private void RequestRewardBasedVideo()
	{
		if (PrefManager.IsNoAds() == false) {
			rewardBasedVideo = RewardBasedVideoAd.Instance;
			// The reward handler forwards to the callback set by ShowVideoAds; the close handler
			// loads the next video.
			rewardBasedVideo.OnAdRewarded += VideoAdsRewarded;
			rewardBasedVideo.OnAdClosed += OnVideoAdsClosed;
			var request = new AdRequest.Builder().Build();
			rewardBasedVideo.LoadAd(request, videoAdsId);
		}
	}

	private void OnVideoAdsClosed(object sender, EventArgs e)
	{
		if (PrefManager.IsNoAds() == false) {
			var request = new AdRequest.Builder().Build();
			// Reloading after each close lets HasVideoAds become true again for the next show.
			rewardBasedVideo?.LoadAd(request, videoAdsId);
		}
	}

	private void VideoAdsRewarded(object sender, Reward e)
	{
		// Passes true when a reward object arrives; the callback stays set until the next
		// ShowVideoAds replaces it.
		videoRewardCallback?.Invoke(!(e == null));
	}

	private void RequestInterstitial()
	{
		if(PrefManager.IsNoAds()==false) {
			// A new InterstitialAd is built for each load; OnInterstialAdsClosed destroys the used
			// one before calling here.
			interstitial = new InterstitialAd(interstialAdsId);
			interstitial.OnAdClosed += this.OnInterstialAdsClosed;
			var request = new AdRequest.Builder().Build();
			interstitial?.LoadAd(request);
		}
	}

	private void RequestBanner()
	{
		if (PrefManager.IsNoAds() == false && adsSetting.showBanner) {
			// The banner is built and loaded once; later calls only show it again, for example
			// after HideBanner.
			if (bannerView == null) {
				bannerView = new BannerView(bannerAdsId, AdSize.Banner, AdPosition.Bottom);
				var request = new AdRequest.Builder().Build();
				bannerView.LoadAd(request);
			} else {
				bannerView.Show();
			}
		}
	}

	private void OnInterstialAdsClosed(object sender, EventArgs e)
	{
		// Destroys the shown ad, requests a fresh one, then lets the level manager continue if one
		// exists.
		interstitial?.Destroy();
		RequestInterstitial();
		LevelManager.instance?.OnContinueClicked();
	}

	private Action<bool> videoRewardCallback;

	public static void ShowVideoAds(Action<bool> OnFinished = null)
	{
		if (PrefManager.IsNoAds() == false) {
			if (HasVideoAds) {
				// The callback is stored for VideoAdsRewarded. With no video loaded it is called
				// at once with false, and with no-ads on it is not called at all.
				instance.videoRewardCallback = OnFinished;
				instance.rewardBasedVideo?.Show();
			} else {
				OnFinished?.Invoke(false);
			}
		}
	}

	public void FulfillNoAds(Product product)
	{
		if (product == null) return;
		// Only the no-ads product id is handled here; any other id does nothing.
		switch (product.definition.id) {
			case "noads":
				Debug.Log("Disable all ads!");
				PrefManager.SetNoAds(true);
				DestroyBanner();
				break;
		}
	}
}
