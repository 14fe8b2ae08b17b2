// Stand-in for the ad service: an interstitial client that loads an ad at once and, when shown,
// reports to its listener that the ad opened and closed, the video watched to its end.
using GoogleMobileAds.Api;
using UnityEngine;

namespace GoogleMobileAds.Common
{
    internal class InterstitialClient : IGoogleMobileAdsInterstitialClient
    {
        private readonly IAdListener listener;
        private string adUnitId;
        private bool loaded;

        public InterstitialClient(IAdListener listener)
        {
            this.listener = listener;
        }

        public void CreateInterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = adUnitId != null;
            if (loaded)
            {
                listener.FireAdLoaded();
            }
            else
            {
                listener.FireAdFailedToLoad("No ad unit");
            }
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void ShowInterstitial()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            Debug.Log("Ad " + adUnitId + " shown");
            listener.FireAdOpened();
            listener.FireAdClosing();
            listener.FireAdClosed();
        }

        public void DestroyInterstitial()
        {
            loaded = false;
        }

        public void SetInAppPurchaseParams(IInAppPurchaseListener listener, string androidPublicKey)
        {
        }
    }
}
