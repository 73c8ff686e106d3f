/*
 * Holds ad configuration as a ScriptableObject asset. It stores AdMob banner, interstitial and
 * rewarded-video unit ids for Android and iOS, a banner flag, and interstitial and video flags
 * with game-over counts and time intervals. It also stores a game-over limit for continuing play.
 * Values live in serialized fields and are read through properties.
 */
using UnityEngine;

public class AdsSetting : ScriptableObject {

    public const string DEFAULT_NAME = "AdsSettings";

    /// <summary>
    /// Header attributes only add captions that group the fields in the Inspector; they change
    /// neither serialization nor values.
    /// </summary>
    [Header("Banner Id")]
    [SerializeField]
    bool _showBannerAd;

    [SerializeField]
    string _admobAndroidBannerId;
    [SerializeField]
    string _admobIosBannerId;

    [Header("Interstitial Id")]
    [SerializeField]
    string _admobAndroidInterstitialId;
    
    [SerializeField]
    string _admobIosInterstitialId;

    [Header("Reward Video Id")]
    [SerializeField]
    string _admobAndroidVideoId;
    [SerializeField]
    string _admobIosVideoId;

    [Header("Show Interstial")]
    [SerializeField]
    bool _showInterstialAtGameComplete;
    /// <summary>
    /// Counts and intervals left unset in the asset keep the defaults of 0, and the flags keep
    /// false.
    /// </summary>
    [SerializeField]
    int _minGameOverCountForInterstial;
    [SerializeField]
    public float _minTimeBetweenAdsInterstial;

    [Header("Show Video")]
    [SerializeField]
    bool _showVideoAtGameComplete;
    [SerializeField]
    int _minGameOverCountForVideo;    
    [SerializeField]
    float _minTimeBetweenAdsVideo;

    [Header("Continue Game Play")]
    [SerializeField]
    int _maxGameOverCanBeContinue;

    /// <summary>
    /// Each property only returns its serialized field, so these members cannot change any value at
    /// run time.
    /// </summary>
    public bool showBanner { get { return _showBannerAd; } }
    
    public string admobAndroidBannerId { get { return _admobAndroidBannerId; } }
    public string admobIosBannerId { get { return _admobIosBannerId;} }

    public string admobAndroidInterstitialId { get { return _admobAndroidInterstitialId;} }
    public string admobIosInterstitialId {get{ return _admobIosInterstitialId; } }

    public string admobAndroidVideoId { get { return _admobAndroidVideoId; } }
    public string admobIosVideoId {get{ return _admobIosVideoId; } }

    public bool showInterstialAtGameComplete {get{ return _showInterstialAtGameComplete;} }
    public int minGameOverCountForInterstial {get{ return _minGameOverCountForInterstial; } }
    public float minTimeBetweenAdsInterstial {get{ return _minTimeBetweenAdsInterstial;} }
    
    public bool showVideoAtGameComplete {get{ return _showVideoAtGameComplete;} }
    public int minGameOverCountForVideo {get{ return _minGameOverCountForVideo;} }
    public float minTimeBetweenAdsVideo {get{ return _minTimeBetweenAdsVideo;} }

    public int maxGameOverCanBeContinue {get{ return _maxGameOverCanBeContinue; } }
}
