namespace GoogleMobileAds.Api
{
    /// <summary>
    /// An interface for handling in app purchases.
    /// This must be implemented and set on an <c>InterstitialPlus</c> instance by
    /// calling <c>SetInAppPurchaseHandler</c> in order to handle in app purchases.
    /// </summary>
    public interface IInAppPurchaseHandler
    {
        /// <summary>
        /// Invoked when an in app purchase finishes.  This will include in app
        /// purchases and subscription purchases.
        /// </summary>
        /// <param name="result"><c>IInAppPurchaseResult</c> to use for displaying
        /// channel-specific user interface, closing the ad, and completing the
        /// in app purchase process.</param>
        void OnInAppPurchaseFinished(IInAppPurchaseResult result);

        /// <summary>
        /// Asks the in application purchase system to determine whether this
        /// purchase is a valid one for the device.
        /// </summary>
        /// <returns><c>true</c> if in app purchase is valid; otherwise, <c>false</c></returns>
        /// <param name="sku">Sku.</param>
        bool IsValidPurchase(string sku);

        /// <summary>
        /// The android public key for the current application.  This is found
        /// under the services & API section of the developer console and should
        /// give <c>null</c> if called for a non-android service type.
        /// </summary>
        string AndroidPublicKey { get; }
    }
}
