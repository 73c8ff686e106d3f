// Stand-in for the Google Mobile Ads Unity plug-in's interstitial: loads at once, a show counts as seen and closed, a destroyed one loads no more (own code).
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool loaded;
        private bool destroyed;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request)
        {
            if (destroyed)
            {
                Debug.Log("Interstitial destroyed: not loaded");
                return;
            }
            loaded = true;
            Debug.Log("Interstitial loaded " + adUnitId);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            Debug.Log("Interstitial shown");
            loaded = false;
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            loaded = false;
            destroyed = true;
            Debug.Log("Interstitial destroyed");
        }
    }
}
