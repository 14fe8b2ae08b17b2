namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;

    /// <summary>
    /// IInAppPurchaseListener contains the callback for the in app purchase
    /// result from the network.
    /// </summary>
    internal interface IInAppPurchaseListener
    {
        /// <summary>
        /// Called when an in app purchase handler raises an event.
        /// </summary>
        /// <param name="result"><see cref="GoogleMobileAds.Api.IInAppPurchaseResult"/> obtained from in an app purchase event.</param>
        void FireOnInAppPurchaseFinished(IInAppPurchaseResult result);

        /// <summary>
        ///  Called to determine whether this is a valid in app purchase.
        /// </summary>
        /// <returns><c>true</c> if in app purchase is valid; otherwise, <c>false</c>.</returns>
        /// <param name="sku">Sku.</param>
        bool FireIsValidPurchase(string sku);
    }
}
