namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Result passed in with the IInAppPurchaseCallback, contains the POD for
    /// an item purchase, including order ID and user ID.  This is final only in
    /// the case of FinishPurchase.  An onDismissScreen callback indicates a
    /// cancel operation.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        /// <summary>
        /// Finishs the purchase process.  This only needs to be called in the
        /// case the app wants to handle closing the ad and displaying purchase
        /// feedback, otherwise the plugin will clean up the interstitial on its
        /// own.
        /// </summary>
        void FinishPurchase();

        /// <summary>
        /// Gets the product identifier which uniquely identifies a product in the
        /// Store.
        /// </summary>
        string ProductId { get; }
    }
}
