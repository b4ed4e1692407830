// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements) and the Google Mobile Ads SDK
// (GoogleMobileAds.Api): a plain stand-in, not rebuilt. A rewarded video is ready at once and
// reports Finished; an interstitial loads on the next frame (or fails, when a test asks), closes as
// soon as it has been shown, and is used once.
using System;
using DG.Tweening;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Finished, Skipped, Failed }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>Rewarded videos shown since launch (for tests).</summary>
        public static int RewardedVideosShown;

        public static bool isInitialized => true;

        public static bool IsReady(string placementId) => true;

        /// <summary>Plays the video at once and reports Finished synchronously.</summary>
        public static void Show(string placementId, ShowOptions options)
        {
            RewardedVideosShown++;
            Debug.Log($"[Ads] Show {placementId} -> {ShowResult.Finished}");
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => UnityEngine.Debug.Log($"[Ads] MobileAds initialised with app id {appId}");
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class InterstitialAd
    {
        /// <summary>Interstitials shown since launch (for tests).</summary>
        public static int InterstitialsShown;
        /// <summary>The next load to end fails (for tests).</summary>
        public static bool FailNextLoad;

        readonly string adUnitId;
        bool loaded, shown;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            // The SDK loads in the background: the ad is ready, and OnAdLoaded raised, on a later frame.
            DOTween.To(() => 0f, x => { }, 1f, 0f).SetUpdate(true).OnComplete(() =>
            {
                if (loaded || shown) return;
                if (FailNextLoad)
                {
                    FailNextLoad = false;
                    OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
                    return;
                }
                loaded = true;
                UnityEngine.Debug.Log($"[Ads] Interstitial {adUnitId} loaded");
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded() => loaded;

        /// <summary>Opens and closes at once; a shown ad loads no other.</summary>
        public void Show()
        {
            loaded = false;
            shown = true;
            InterstitialsShown++;
            UnityEngine.Debug.Log("[Ads] Interstitial shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy() => UnityEngine.Debug.Log("[Ads] Interstitial destroyed");
    }
}
