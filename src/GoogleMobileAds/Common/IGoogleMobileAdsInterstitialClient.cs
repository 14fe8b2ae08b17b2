namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;

    /// <summary>
    /// IGoogleMobileAdsInterstitialClient provides methods for creating the native ads
    /// clients for manipulating InterstitialAds.
    /// </summary>
    internal interface IGoogleMobileAdsInterstitialClient
    {
        /// <summary>
        /// Creates the interstitial ad.
        /// </summary>
        /// <param name="adUnitId">Ad unit identifier.</param>
        void CreateInterstitialAd(string adUnitId);

        /// <summary>
        /// Loads the ad.
        /// </summary>
        /// <param name="request">Request.</param>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Determines whether this instance is loaded.
        /// </summary>
        /// <returns><c>true</c> if this instance is loaded; otherwise, <c>false</c>.</returns>
        bool IsLoaded();

        /// <summary>
        /// Shows the interstitial.
        /// </summary>
        void ShowInterstitial();

        /// <summary>
        /// Destroies the interstitial.
        /// </summary>
        void DestroyInterstitial();

        /// <summary>
        /// Sets the in app purchase parameters.
        /// </summary>
        /// <param name="listener">Listener.</param>
        /// <param name="androidPublicKey">Android public key.</param>
        void SetInAppPurchaseParams(IInAppPurchaseListener listener, string androidPublicKey);
    }
}
