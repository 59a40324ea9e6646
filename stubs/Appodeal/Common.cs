// Stand-in for the Appodeal ad SDK (not the SDK itself): the client interface and the listener
// interfaces that AdManager implements, with the members it holds.
namespace AppodealAds.Unity.Common
{
    public interface IAppodealAdsClient
    {
        void confirm(int adTypes);
        void initialize(string appKey, int adTypes);
        bool show(int adTypes, string placement);
        void setBannerCallbacks(IBannerAdListener listener);
        void setInterstitialCallbacks(IInterstitialAdListener listener);
        void setSkippableVideoCallbacks(ISkippableVideoAdListener listener);
        void setNonSkippableVideoCallbacks(INonSkippableVideoAdListener listener);
        void setRewardedVideoCallbacks(IRewardedVideoAdListener listener);
    }

    public interface IInterstitialAdListener
    {
        void onInterstitialLoaded();
        void onInterstitialFailedToLoad();
        void onInterstitialShown();
        void onInterstitialClicked();
        void onInterstitialClosed();
    }

    public interface ISkippableVideoAdListener
    {
        void onSkippableVideoLoaded();
        void onSkippableVideoFailedToLoad();
        void onSkippableVideoShown();
        void onSkippableVideoClosed();
        void onSkippableVideoFinished();
    }

    public interface INonSkippableVideoAdListener
    {
        void onNonSkippableVideoLoaded();
        void onNonSkippableVideoFailedToLoad();
        void onNonSkippableVideoShown();
        void onNonSkippableVideoClosed();
        void onNonSkippableVideoFinished();
    }

    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded();
        void onRewardedVideoFailedToLoad();
        void onRewardedVideoShown();
        void onRewardedVideoClosed();
        void onRewardedVideoFinished(int amount, string name);
    }
}
