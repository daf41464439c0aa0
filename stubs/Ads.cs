// Stand-in for the ad services, Google Mobile Ads (GoogleMobileAds.Api) and Unity Ads
// (UnityEngine.Advertisements): ads load at once and, when shown, raise their events in order and
// write what they do to the log. Only a test's own call makes them fail to load or not be ready.
using System;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Bottom }

    public class AdRequest
    {
        /// <summary>For a test's own call only: ad loads fail while set.</summary>
        public static bool FailToLoad;

        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public readonly int width, height;

        public AdSize(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class Reward : EventArgs
    {
    }

    public class BannerView
    {
        readonly string description;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            description = adUnitId + " " + size.width + "x" + size.height + " " + position;
        }

        public void LoadAd(AdRequest request) { Show(); }
        public void Show() { Console.WriteLine("Banner shown: " + description); }
        public void Hide() { Console.WriteLine("Banner hidden: " + description); }
        public void Destroy() { Console.WriteLine("Banner destroyed: " + description); }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public bool IsLoaded() { return loaded; }

        public void LoadAd(AdRequest request)
        {
            loaded = !AdRequest.FailToLoad;
            Console.WriteLine("Interstitial " + (loaded ? "loaded: " : "failed to load: ") + adUnitId);
            if (loaded)
            {
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
            }
        }

        public void Show()
        {
            loaded = false;
            Console.WriteLine("Interstitial shown: " + adUnitId);
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy() { Console.WriteLine("Interstitial destroyed: " + adUnitId); }
    }

    public class RewardBasedVideoAd
    {
        string adUnitId;
        bool loaded;

        public static RewardBasedVideoAd Instance { get; internal set; } = new RewardBasedVideoAd();

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed, OnAdStarted, OnAdLeavingApplication;

        public bool IsLoaded() { return loaded; }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            loaded = !AdRequest.FailToLoad;
            Console.WriteLine("Rewarded video " + (loaded ? "loaded: " : "failed to load: ") + adUnitId);
        }

        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            Console.WriteLine("Rewarded video shown: " + adUnitId);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>For a test's own call only: no ad is ready while false.</summary>
        public static bool isInitialized = true;

        /// <summary>For a test's own call only: the placement of this id ("" is the default one) is not ready.</summary>
        public static string notReadyPlacement;

        public static bool IsReady(string placementId = null) { return isInitialized && (placementId ?? "") != notReadyPlacement; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("Unity ad shown: " + placementId);
            showOptions.resultCallback(ShowResult.Finished);
        }
    }
}
