/*
 * Forwards initialization to a platform client. The client is looked up by reflection and created
 * once, when this class is first used.
 */
namespace GoogleMobileAds.Api
{
    using System;
    using System.Reflection;
    using UnityEngine;
    using GoogleMobileAds.Common;

    /// <summary>
    /// Entry point for the Google Mobile Ads API.
    /// </summary>
    public class MobileAds
    {
        private static readonly IMobileAdsClient client = GetMobileAdsClient();

        public static void Initialize(string appId)
        {
            client.Initialize(appId);
        }

        /// <summary>
        /// Finds the factory type by name in Assembly-CSharp and calls its public static
        /// MobileAdsInstance method with no arguments.
        /// </summary>
        private static IMobileAdsClient GetMobileAdsClient()
        {
            Type factoryType = Type.GetType(
                "GoogleMobileAds.GoogleMobileAdsClientFactory,Assembly-CSharp");
            MethodInfo mobileAdsInstance = factoryType.GetMethod(
                    "MobileAdsInstance",
                    BindingFlags.Static | BindingFlags.Public);
            return (IMobileAdsClient)mobileAdsInstance.Invoke(null, null);
        }
    }
}
