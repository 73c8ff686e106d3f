namespace GoogleMobileAds.Api
{
    using System;

    /// <summary>
    /// Event args passed in a failed to load AdMob native ad callback.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the Google error message, which indicates the error reason.
        /// </summary>
        public string Message { get; set; }
    }
}
