// Stand-in for the Google Mobile Ads Unity plug-in's client interface and native ad type (own code).
namespace GoogleMobileAds.Common
{
    public interface IMobileAdsClient
    {
        void Initialize(string appId);
    }

    // Only named by CustomNativeEventArgs; no native ads are served.
    public class CustomNativeTemplateAd
    {
    }
}
