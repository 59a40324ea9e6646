/*
 * Acts as the single scene-wide entry point to the Appodeal SDK: Start publishes this instance in
 * the static manager field and runs Init, which registers the object as listener for banner,
 * interstitial, skippable, non-skippable and rewarded video events and then initializes the SDK
 * with appKey. Callers request ads through ShowInterstitial, which shows one only every counterMax
 * calls, and ShowNonSkipableVideo, which stores success and failure callbacks that EndNonSkipable
 * runs at most once. Finished skippable, non-skippable and rewarded videos start AnimateCoins,
 * which adds present coins to the saved "coins" value, plays the coin animation and updates
 * whichever HUD exists.
 */
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AdManager : MonoBehaviour, IInterstitialAdListener, IBannerAdListener, ISkippableVideoAdListener, IRewardedVideoAdListener, INonSkippableVideoAdListener
{
    /// <summary>
    /// Set to this instance in Start, so it is null before that and points at the last AdManager
    /// whose Start ran.
    /// </summary>
    public static AdManager manager;
    [SerializeField]
    public string appKey = "YOUR_APPODEAL_APP_KEY";

    const int AD_TYPES = 135;
    const int SHOW_TYPE = 1;
    /// <summary>
    /// True while a ShowNonSkipableVideo request is pending; EndNonSkipable clears it so the stored
    /// callbacks fire at most once per request.
    /// </summary>
    bool watchingNonSkipable;
    System.Action nonSkipableFinished, nonSkipableFailed;
    public Animator coins;
    /// <summary>
    /// Coins credited for each finished video in AnimateCoins.
    /// </summary>
    public int present = 100;
    public int counterMax = 6;
    /// <summary>
    /// Starts at 0, so the first ShowInterstitial call shows an ad and later ones show every
    /// counterMax calls; with counterMax 6, calls 1, 7 and 13 show.
    /// </summary>
    int counter;

    private void Start()
    {
        manager = this;
        
        Init();
       
    }
    public void ShowNonSkipableVideo(System.Action callback , System.Action failCallback= null)
    {
        nonSkipableFinished = callback;
        nonSkipableFailed = failCallback;
        watchingNonSkipable = true;
        // When the SDK reports it could not show, the failure callback (if any) runs at once and
        // the pending flag is cleared, so a later close event cannot also run the success
        // callback.
        if (!Appodeal.show(SHOW_TYPE, "rewarded_click"))
            EndNonSkipable(nonSkipableFailed);
    }

    // Runs the result callback of the ad that ShowNonSkipableVideo showed, once.
    void EndNonSkipable(System.Action result)
    {
        // Returns early when nothing is pending, so a repeated close event or a late failure runs
        // no callback.
        if (!watchingNonSkipable) return;
        watchingNonSkipable = false;
        if (result != null) result();
    }

    public void ShowInterstitial()
    {
        counter--;

        if (counter <= 0)
        {
            Appodeal.show(SHOW_TYPE, "interstitial");
            counter = counterMax;
        }
    }
    IEnumerator AnimateCoins()
    {
        // WaitForSeconds uses scaled time, so while Helper.Pause holds the time scale at 0 the
        // credit is delayed; the saved total is then read, increased and written back.
        yield return new WaitForSeconds(1f);
        int coin = PlayerPrefs.GetInt("coins");
        coin += present;
        PlayerPrefs.SetInt("coins", coin);
        // The coins object must carry an AudioSource and a Text component alongside its Animator.
        coins.GetComponent<AudioSource>().Play();
        coins.Play("presentCoins");
        coins.GetComponent<Text>().text = "+" + present + " $";
        // Either HUD may be absent in the current scene, so each is updated only when present.
        if (HUD.main != null)
        {
            HUD.main.SetCoins(coin);
        }
        if (HUD_LM.main !=null)
        {
            HUD_LM.main.SetCoins(coin);
        }
    }
    void Init()
    {
        Appodeal.confirm(AD_TYPES);
        Appodeal.setBannerCallbacks(this);
        Appodeal.setInterstitialCallbacks(this);
        Appodeal.setSkippableVideoCallbacks(this);
        Appodeal.setNonSkippableVideoCallbacks(this);
        Appodeal.setRewardedVideoCallbacks(this);
        Appodeal.initialize(appKey, AD_TYPES);
    }

    public void onBannerLoaded()
    {
        print("Banner loaded");
    }

    public void onBannerFailedToLoad()
    {
        print("Banner failed");
    }

    public void onBannerShown()
    {
        print("Banner opened");
    }

    public void onBannerClicked()
    {
        print("banner clicked");
    }

    public void onInterstitialLoaded()
    {
        print("Interstitial loaded");
    }

    public void onInterstitialFailedToLoad()
    {
        print("Interstitial failed");
    }

    public void onInterstitialShown()
    {
        print("Interstitial opened");
    }

    public void onInterstitialClicked()
    {
        print("Interstitial clicked");
    }

    public void onInterstitialClosed()
    {
        // Closing an interstitial completes a pending ShowNonSkipableVideo request with its
        // success callback; with none pending it does nothing.
        EndNonSkipable(nonSkipableFinished);
    }

    public void onSkippableVideoLoaded()
    {
        print("Skippable Video loaded");
    }

    public void onSkippableVideoFailedToLoad()
    {
        print("Skippable Video failed");
    }

    public void onSkippableVideoShown()
    {
        print("Skippable Video opened");
    }

    public void onSkippableVideoClosed()
    {
    }
    public void onSkippableVideoFinished()
    {
        StartCoroutine(AnimateCoins());

    }
    public void onNonSkippableVideoLoaded() {
    }

    public void onNonSkippableVideoFailedToLoad() {
    }

    public void onNonSkippableVideoShown() {

    }

    public void onNonSkippableVideoClosed() {
    }

    public void onNonSkippableVideoFinished() {

        StartCoroutine(AnimateCoins());
    }
    public void onRewardedVideoLoaded()
    {
    }

    public void onRewardedVideoFailedToLoad()
    {
    }

    public void onRewardedVideoShown()
    {

    }

    public void onRewardedVideoClosed()
    {
    }

    public void onRewardedVideoFinished(int amount, string name)
    {
        // The amount and name passed by the SDK are ignored; the credit is always present coins.
        StartCoroutine(AnimateCoins());
    }
}
