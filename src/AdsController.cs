using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

/// <summary>
/// Shows video ads through the ad service's interstitial client and calls onVideoFinished when
/// one closes.
/// </summary>
public class AdsController : IAdListener
{
	public delegate void OnVideoFinished();
	public OnVideoFinished onVideoFinished;

	private const string videoUnitId = "video";
	private static AdsController instance;
	private IGoogleMobileAdsInterstitialClient video;

	public static AdsController Instance()
	{
		if(instance == null)
		{
			instance = new AdsController();
		}
		return instance;
	}

	private AdsController()
	{
		video = new InterstitialClient(this);
		video.CreateInterstitialAd(videoUnitId);
		video.LoadAd(new AdRequest());
	}

	public void TryToShowVideoBanner()
	{
		if(video.IsLoaded())
		{
			video.ShowInterstitial();
		}
		else
		{
			video.LoadAd(new AdRequest());
		}
	}

	public void FireAdClosed()
	{
		if(onVideoFinished != null)
		{
			onVideoFinished();
		}
		// The next video is loaded once this one is closed.
		video.LoadAd(new AdRequest());
	}

	public void FireAdLoaded() {}
	public void FireAdFailedToLoad(string message) {}
	public void FireAdOpened() {}
	public void FireAdClosing() {}
	public void FireAdLeftApplication() {}
}
