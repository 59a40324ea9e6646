// Stand-in for the Appodeal ad SDK's Unity API (not the SDK itself): the static calls that AdManager
// makes, handed on to the client that AppodealAdsClientFactory makes.
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Api
{
    public class Appodeal
    {
        private static IAppodealAdsClient client;

        private static IAppodealAdsClient getInstance()
        {
            if (client == null) client = AppodealAdsClientFactory.GetAppodealAdsClient();
            return client;
        }

        public static void confirm(int adTypes) { getInstance().confirm(adTypes); }
        public static void initialize(string appKey, int adTypes) { getInstance().initialize(appKey, adTypes); }
        public static bool show(int adTypes, string placement) { return getInstance().show(adTypes, placement); }
        public static void setBannerCallbacks(IBannerAdListener listener) { getInstance().setBannerCallbacks(listener); }
        public static void setInterstitialCallbacks(IInterstitialAdListener listener) { getInstance().setInterstitialCallbacks(listener); }
        public static void setSkippableVideoCallbacks(ISkippableVideoAdListener listener) { getInstance().setSkippableVideoCallbacks(listener); }
        public static void setNonSkippableVideoCallbacks(INonSkippableVideoAdListener listener) { getInstance().setNonSkippableVideoCallbacks(listener); }
        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) { getInstance().setRewardedVideoCallbacks(listener); }
    }
}
