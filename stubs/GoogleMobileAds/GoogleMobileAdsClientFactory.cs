// Stand-in for the Google Mobile Ads Unity plug-in's client factory, found by name by MobileAds (own code).
using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds
{
    public class GoogleMobileAdsClientFactory
    {
        public static IMobileAdsClient MobileAdsInstance()
        {
            return new MobileAdsClient();
        }

        private class MobileAdsClient : IMobileAdsClient
        {
            public void Initialize(string appId)
            {
                Debug.Log("MobileAds initialized " + appId);
            }
        }
    }
}
