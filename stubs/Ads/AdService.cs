// Stand-in for the framework's ad service, which hands interstitials to the ad networks' providers: no ad network
// can be reached here, so no ad is ever available, and showing one answers that none was shown.
using Fenralor.Utils.Services;

namespace Fenralor.Utils.Ads
{
    public class AdService : IService
    {
        public void CheckIsInterstitialAvailable(CheckIsInterstitialAvailableCallback callback, string zoneID)
        {
            callback(false, null);
        }

        public void ShowInterstitial(InterstitialClosedCallback callback, string zoneID)
        {
            callback(false, false, false, false, null);
        }
    }
}
