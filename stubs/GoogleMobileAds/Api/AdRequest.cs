// Stand-in for the GoogleMobileAds plug-in: a request for an ad.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
    }
}
