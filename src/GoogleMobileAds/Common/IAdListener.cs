namespace GoogleMobileAds.Common
{
    /// <summary>
    /// IAdListener contains the callbacks for ad life cycle notifications
    /// from the network.
    /// </summary>
    internal interface IAdListener
    {
        /// <summary>
        /// Called when an ad is loaded.
        /// </summary>
        void FireAdLoaded();

        /// <summary>
        /// Called when an ad request failed.
        /// </summary>
        void FireAdFailedToLoad(string message);

        /// <summary>
        /// Called when the ad is clicked.
        /// </summary>
        void FireAdOpened();

        /// <summary>
        /// Called when when an ad is about to close.
        /// </summary>
        void FireAdClosing();

        /// <summary>
        /// Called when when an ad is closed.
        /// </summary>
        void FireAdClosed();

        /// <summary>
        /// Called when an ad action will launch an app outside of the publisher's app.
        /// </summary>
        void FireAdLeftApplication();
    }
}
