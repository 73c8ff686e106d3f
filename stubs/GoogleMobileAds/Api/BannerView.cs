// Stand-in for the Google Mobile Ads Unity plug-in's banner: each call is logged (own code).
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Bottom
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();

        private AdSize()
        {
        }
    }

    public class BannerView
    {
        private readonly string adUnitId;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
        }

        /// <summary>
        /// Only logs here; the plug-in's banner requests an ad and displays it.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            Debug.Log("Banner loaded " + adUnitId);
        }

        public void Show()
        {
            Debug.Log("Banner shown");
        }

        public void Hide()
        {
            Debug.Log("Banner hidden");
        }

        public void Destroy()
        {
            Debug.Log("Banner destroyed");
        }
    }
}
