/*
 * Manages rewarded videos through Unity Ads and interstitials through Google Mobile Ads.
 * showInterstitial decides what to show from two values: a stored counter raised by
 * increaseInterstitialCounter, and a session count of interstitials shown. After enough
 * interstitials, a rewarded video with no reward takes their place. Interstitials are loaded ahead
 * of time and tracked by isInterstitialLoaded, which the load and close handlers keep in step, and
 * each closed interstitial is replaced by a new object. A finished rewarded video pays out through
 * setRewardType, according to the static adType set when it was shown.
 */
using System.Collections;
using System.Collections.Generic;

using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;


public class UnityAds_M : MonoBehaviour
{
    public static UnityAds_M Ins = null;

    /// <summary>
    /// Set by ShowRewardedAd and read by setRewardType when the video finishes; it keeps its last
    /// value between ads.
    /// </summary>
    public static int adType = 0;

    public const int AD_CONTINUE = 1;
    public const int AD_UPGRADE = 2;
    public const int AD_WATCH_TO_COINS = 3;
    public const int AD_STAGE_JUMP = 4;

    //VIDEO

    public bool isVideoAvailable;
    public CustomButton continueBttn;
    public CustomButton watchAddToCoinsBttn;

    //INTERSTITIAL 

    public static int interstitialShowCount = 0;
    public static int countToInterstitial;

    public bool isInterstitialLoaded;
    public bool goingToMainMenuActivated;

    public InterstitialAd interstitial;
    string AdUnitId;

    void Awake()
    {
        Ins = this;
    }

    void Start()
    {
        string AppId = "YOUR_ADMOB_APP_ID";
        AdUnitId = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";

        //##   GLOBAL INIT   ##
        StartCoroutine(initializeUnityAds());
        // The coroutine polls Unity Ads readiness while AdMob is initialized and the first
        // interstitial is requested.
        MobileAds.Initialize(AppId);

        interstitial = new InterstitialAd(AdUnitId);
        checkInterstitialAvailability();
        //##   LISTENNERS   ##
        
        interstitial.OnAdLoaded += HandleOnAdLoaded;
        interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        interstitial.OnAdOpening += HandleOnAdOpened;
        interstitial.OnAdClosed += HandleOnAdClosed;
    }

    //INTERSTITIAL

    public void checkIfGoingToMainMenu() {
        // This only clears the flag; most exits of showInterstitial and the ad result handlers
        // call it.
        if (goingToMainMenuActivated) {
            goingToMainMenuActivated = false;
        }
    }

    /// <summary>
    /// Skips a new request while an ad is already loaded. The close handler clears the flag and
    /// then calls this to fetch the next one; showInterstitial calls it when none has loaded.
    /// </summary>
    public void checkInterstitialAvailability() {

        if (isInterstitialLoaded)
        {
            return;
        }

        AdRequest request = new AdRequest.Builder().Build();

        interstitial.LoadAd(request);
    }


    public void showInterstitial() {

        // Players who own either no-ads purchase, and devices without network access, skip ads
        // entirely.
        if (IAP_M.Ins.haveNoAds() || IAP_M.Ins.haveDoubleCoinsAndNoAds())
        {
            checkIfGoingToMainMenu();
            return;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            checkIfGoingToMainMenu();
            return;
        }

        // The video check comes first. Once interstitialShowCount reaches
        // GeneralData.TIMES_TO_SHOW_VIDEO, a rewarded video of type 0 is shown and the count
        // returns to 0. Type 0 matches no case in setRewardType, so finishing that video pays
        // nothing.
        if (canShowVideo())
        {

            ShowRewardedAd(0);
            interstitialShowCount = 0;

        }
        else if (canShowInterstitial())
        {
            if (!isInterstitialLoaded)
            {
                checkIfGoingToMainMenu();
                Debug.Log("Interstitial dont loaded");
                // A load that failed is requested again, for the next time.
                checkInterstitialAvailability();
                return;
            }
            else if (interstitial.IsLoaded())
            {
                interstitial.Show();

            }

            // The stored counter is reset and the session count raised whenever the loaded flag
            // was set on reaching this branch.
            DataManager.Ins.saveIntValue(DataManager.INTERSTITIALS_TO_COUNTER, 0);
            interstitialShowCount++;
        }
        else {
            checkIfGoingToMainMenu();
        }
    }

    public bool canShowInterstitial() {
        
        // Integer Random.Range excludes its upper bound, so the +1 makes MAX reachable. For
        // example, with MIN 3 and MAX 5 the threshold is 3, 4 or 5, drawn anew on every call.
        int rndInterstitialAppear = Random.Range(GeneralData.INTER_APPEAR_RATE_MIN, GeneralData.INTER_APPEAR_RATE_MAX + 1);

        if (DataManager.Ins.getIntValue(DataManager.INTERSTITIALS_TO_COUNTER) >= rndInterstitialAppear)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool canShowVideo() {

        if (interstitialShowCount >= GeneralData.TIMES_TO_SHOW_VIDEO)
        {
            return true;
        }
        else {
            return false;
        }
    }



    //LISTENNERS

    public void increaseInterstitialCounter() {
        // Reads, increments and saves the stored counter that canShowInterstitial compares with
        // its random threshold.
        int oldVal = DataManager.Ins.getIntValue(DataManager.INTERSTITIALS_TO_COUNTER);
        oldVal++;
        DataManager.Ins.saveIntValue(DataManager.INTERSTITIALS_TO_COUNTER, oldVal);
    }

    void HandleOnInterstitialClosed()
    {
        Debug_M.Log("Interstitial Ad was closed");

        isInterstitialLoaded = false;
        checkInterstitialAvailability();
        checkIfGoingToMainMenu();
    }




    void HandleOnInterstitialLoadFail()
    {
        Debug_M.Log("Interstitial is failed to load");
        checkIfGoingToMainMenu();
    }

    void HandleOnInterstitialLoaded()
    {
        Debug_M.Log("Interstitial ad content ready");
        isInterstitialLoaded = true;
    }

    public void HandleOnAdLoaded(object sender, System.EventArgs args)
    {
        Debug_M.Log("HandleAdLoaded event received");
        // Marks the interstitial as ready; showInterstitial shows one only when this flag is set.
        isInterstitialLoaded = true;
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug_M.Log("HandleFailedToReceiveAd event received with message: " + args.Message);
        // A failed load leaves isInterstitialLoaded false.
        checkIfGoingToMainMenu();
    }

    public void HandleOnAdOpened(object sender, System.EventArgs args)
    {
        Debug_M.Log("HandleAdOpened event received");
    }

    public void HandleOnAdClosed(object sender, System.EventArgs args)
    {
        Debug_M.Log("HandleAdClosed event received");
        isInterstitialLoaded = false;
        // An interstitial is used once: the next one is a new object.
        interstitial.Destroy();
        interstitial = new InterstitialAd(AdUnitId);
        // The handlers are attached again because they were bound to the destroyed object.
        interstitial.OnAdLoaded += HandleOnAdLoaded;
        interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        interstitial.OnAdOpening += HandleOnAdOpened;
        interstitial.OnAdClosed += HandleOnAdClosed;
        checkInterstitialAvailability();
        checkIfGoingToMainMenu();


       
    }

    public void HandleOnAdLeftApplication(object sender, System.EventArgs args)
    {
        Debug_M.Log("HandleAdLeftApplication event received");
    }


    //METHODS

    public bool isAvailable()
    {
        // A rewarded video counts as available only with network access, once the startup
        // coroutine has seen it ready, and while Unity Ads still reports the placement ready.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        else
        {
            if (isVideoAvailable && Advertisement.IsReady("rewardedVideo"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

    }

    //##   VIDEO   ##
    
    public IEnumerator initializeUnityAds()
    {
        // Polls every 0.5 s; until Unity Ads is initialized and the placement is ready, the loop
        // keeps running and isVideoAvailable stays false.
        while (!Advertisement.isInitialized || !Advertisement.IsReady("rewardedVideo"))
        {
            yield return new WaitForSeconds(0.5f);
        }

        isVideoAvailable = true;
    }

    public void ShowRewardedAd(int _type)
    {
        adType = _type;

        // When the placement is not ready, nothing is shown and no result callback runs, although
        // adType has already been set.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only a finished view grants the reward; skipped and failed views just clear the
            // main-menu flag.
            case ShowResult.Finished:

                setRewardType();
                
                checkIfGoingToMainMenu();
                break;
            case ShowResult.Skipped:
                checkIfGoingToMainMenu();
                break;
            case ShowResult.Failed:
                checkIfGoingToMainMenu();
                break;
        }

    }

    public void setRewardType()
    {
        Debug.Log("ADS - SetRewardType");

        // Each ad type hands the reward to the screen that requested it. adType values outside 1
        // to 4, such as the 0 used by showInterstitial, do nothing.
        switch (adType)
        {
            case AD_CONTINUE:
                Debug.Log("ADS - AD_CONTINUE");
                Continue.Ins.onPayWithVideoCompleted();
                break;
            case AD_UPGRADE:
                Debug.Log("ADS - AD_UPGRADE");
                UpgradesMngr.Ins.payWithVideo();
                break;

            case AD_WATCH_TO_COINS:
                Debug.Log("ADS - AD_WATCH_TO_COINS");
                WatchAdForCoins.Ins.giveGold();
                break;

            case AD_STAGE_JUMP:
                Debug.Log("ADS - AD_STAGE_JUMP");
                SpellBaseJump.Ins.onClickWait();
                break;
        }
    }
}
