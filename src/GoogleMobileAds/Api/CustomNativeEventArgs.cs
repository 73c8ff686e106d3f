namespace GoogleMobileAds.Api
{
    using System;
    using GoogleMobileAds.Common;

    /// <summary>
    /// Event args passed for custom native event callbacks.
    /// </summary>
    public class CustomNativeEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the native ad.
        /// </summary>
        public CustomNativeTemplateAd nativeAd { get; set; }
    }
}
