// Stand-in for the Appodeal ad SDK's Android client and the ad network behind it (not the SDK
// itself): initialize loads each requested ad type and reports it to its listener; show reports a
// loaded ad as shown and closed (a video as shown, finished and closed). Nothing is ever paid.
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Android
{
    public class AndroidAppodealClient : IAppodealAdsClient
    {
        private const int INTERSTITIAL = 1, SKIPPABLE_VIDEO = 2, BANNER = 4, REWARDED_VIDEO = 128, NON_SKIPPABLE_VIDEO = 256;
        private const int rewardAmount = 1;
        private const string rewardName = "coins";

        private int confirmed, loaded;
        private IBannerAdListener banner;
        private IInterstitialAdListener interstitial;
        private ISkippableVideoAdListener skippable;
        private INonSkippableVideoAdListener nonSkippable;
        private IRewardedVideoAdListener rewarded;

        public void confirm(int adTypes) { confirmed |= adTypes; }

        /// <summary>Skippable video loads only once the app has confirmed that it uses it.</summary>
        public void initialize(string appKey, int adTypes)
        {
            loaded = adTypes & (confirmed | ~SKIPPABLE_VIDEO);
            if ((loaded & BANNER) != 0) banner?.onBannerLoaded();
            if ((loaded & INTERSTITIAL) != 0) interstitial?.onInterstitialLoaded();
            if ((loaded & SKIPPABLE_VIDEO) != 0) skippable?.onSkippableVideoLoaded();
            if ((loaded & NON_SKIPPABLE_VIDEO) != 0) nonSkippable?.onNonSkippableVideoLoaded();
            if ((loaded & REWARDED_VIDEO) != 0) rewarded?.onRewardedVideoLoaded();
        }

        /// <summary>Shows each loaded ad of adTypes; false when none of them is loaded.</summary>
        public bool show(int adTypes, string placement)
        {
            int showing = adTypes & loaded;
            if ((showing & BANNER) != 0) banner?.onBannerShown();
            if ((showing & INTERSTITIAL) != 0 && interstitial != null)
            {
                interstitial.onInterstitialShown();
                interstitial.onInterstitialClosed();
            }
            if ((showing & SKIPPABLE_VIDEO) != 0 && skippable != null)
            {
                skippable.onSkippableVideoShown();
                skippable.onSkippableVideoFinished();
                skippable.onSkippableVideoClosed();
            }
            if ((showing & NON_SKIPPABLE_VIDEO) != 0 && nonSkippable != null)
            {
                nonSkippable.onNonSkippableVideoShown();
                nonSkippable.onNonSkippableVideoFinished();
                nonSkippable.onNonSkippableVideoClosed();
            }
            if ((showing & REWARDED_VIDEO) != 0 && rewarded != null)
            {
                rewarded.onRewardedVideoShown();
                rewarded.onRewardedVideoFinished(rewardAmount, rewardName);
                rewarded.onRewardedVideoClosed();
            }
            return showing != 0;
        }

        public void setBannerCallbacks(IBannerAdListener listener) { banner = listener; }
        public void setInterstitialCallbacks(IInterstitialAdListener listener) { interstitial = listener; }
        public void setSkippableVideoCallbacks(ISkippableVideoAdListener listener) { skippable = listener; }
        public void setNonSkippableVideoCallbacks(INonSkippableVideoAdListener listener) { nonSkippable = listener; }
        public void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) { rewarded = listener; }
    }
}
