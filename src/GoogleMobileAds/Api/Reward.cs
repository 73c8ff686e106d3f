namespace GoogleMobileAds.Api
{
    using System;
	
    /// <summary>
    /// Event args passed in a rewarded ad callback.
    /// </summary>
    public class Reward : EventArgs
    {
        /// <summary>
        /// Gets the type of the reward.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Gets the amount of the reward.
        /// </summary>
        public double Amount { get; set; }
    }
}
