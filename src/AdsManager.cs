/*
 * Shows AdMob banners, interstitials and rewarded videos, with Unity Ads as a fallback, from one
 * MonoBehaviour that persists across scenes. One second after the first instance wakes, it reads
 * ad unit IDs from RemoteSettings and starts loading an interstitial and a rewarded video. Callers
 * use ShowFull, ShowRewardVideo and the banner methods. Reward outcomes from either network end in
 * IgnoreReward or FinishedReward, which raise OnRewardResult with the AdsFullType stored when the
 * ad was requested. While an AdMob full-screen ad is open, Time.timeScale is 0; closing, rewarding
 * or leaving the app sets it back to 1.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Sent back with OnRewardResult. ShowRewardVideo and ShowFull set it before the ad shows, and
    /// it is read when the result arrives.
    /// </summary>
    private AdsFullType adsFullType;
    private static AdsManager instance;
    // ID configure
    // Get data from server and overried here
    private string bannerID = "YOUR_ADMOB_BANNER_ID";
    private string interstitialID = "YOUR_ADMOB_INTERSTITIAL_ID";
    private string rewardAdmobID = "YOUR_ADMOB_REWARD_ID";
    /// <summary>
    /// Unity Ads placement used by ShowUnityReward and UnityRewardReady.
    /// </summary>
    public string rewardUnityZoneId = string.Empty;
    // store
    private BannerView bannerView;
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;


    /// <summary>
    /// A single request reused for every rewarded-video load, while banners and interstitials each
    /// get a new one from CreateAdRequest.
    /// </summary>
    private AdRequest request = new AdRequest.Builder().Build();

    /// <summary>
    /// True after the latest interstitial loaded and false after a load failure; ShowFull uses it
    /// to choose between AdMob and Unity Ads.
    /// </summary>
    private bool isAdmobSucess;
    private BannerView topBannerView;
    private BannerView bottomBannerView;

    //Call back
    public event Action<bool, AdsFullType> OnRewardResult = (a, b) =>
    {
        // The no-op default handler lets IgnoreReward and FinishedReward call Invoke without a
        // null check when nothing has subscribed.
        return;
    };

    /// <summary>
    /// Cleared when an AdMob rewarded video is shown and set in OnAdRewarded; the close handler
    /// reads it to report an unrewarded video as false.
    /// </summary>
    bool isAdmobRewared;

    public static AdsManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// The first instance becomes the singleton and survives scene loads, and later copies destroy
    /// themselves. Invoke looks the method up by its string name, so renaming
    /// CheckIdLoadedFromServer stops it from running without any compile error.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            Invoke("CheckIdLoadedFromServer", 1f);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    void CheckIdLoadedFromServer()
    {
        // GetString returns its second argument when the key is absent, so each ID keeps its
        // current value unless RemoteSettings supplies one.
        bannerID = RemoteSettings.GetString("BannerID", bannerID);
        interstitialID = RemoteSettings.GetString("FullID", interstitialID);
        rewardAdmobID = RemoteSettings.GetString(RemoteKey.RewardID, rewardAdmobID);
        RequestInterstitial();
        RequestRewardBasedVideo();

    }

    void RequestRewardBasedVideo()
    {
        // RewardBasedVideoAd.Instance is the SDK's shared rewarded-video object, so the handlers
        // below attach to that one object.
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        ReloadRewardAdmob();
        // Called when the user should be rewarded for watching a video.
        rewardBasedVideo.OnAdRewarded += RewardBasedVideo_OnAdRewarded;
        // Called when the ad is closed.
        rewardBasedVideo.OnAdClosed += RewardBasedVideo_OnAdClosed;
        // Called when the ad starts playing.
        rewardBasedVideo.OnAdStarted += RewardBasedVideo_OnAdStarted;
        // Called when the user leaves the application.
        rewardBasedVideo.OnAdLeavingApplication += RewardBasedVideo_OnAdLeavingApplication;
    }

    void ReloadRewardAdmob()
    {
        // Skips a new load while an ad is already waiting, which lets the close, reward and
        // readiness paths all call this freely.
        if (rewardBasedVideo.IsLoaded())
        {
            return;
        }
        rewardBasedVideo.LoadAd(request, rewardAdmobID);
    }

    void RewardBasedVideo_OnAdLeavingApplication(object sender, EventArgs e)
    {
        Time.timeScale = 1f;
    }

    void RewardBasedVideo_OnAdStarted(object sender, EventArgs e)
    {
        Time.timeScale = 0f;
    }

    /// <summary>
    /// Reloads so the next rewarded video can be ready. If no reward was granted before closing, it
    /// reports false to subscribers.
    /// </summary>
    void RewardBasedVideo_OnAdClosed(object sender, EventArgs e)
    {
        Time.timeScale = 1f;
        ReloadRewardAdmob();
        if (!isAdmobRewared)
        {
            IgnoreReward();
        }
    }

    void RewardBasedVideo_OnAdRewarded(object sender, Reward e)
    {
        Time.timeScale = 1f;
        isAdmobRewared = true;
        ReloadRewardAdmob();
        FinishedReward();
    }

    public void HideBanner()
    {
        // bannerView exists only after ShowBannerWithSize has run.
        bannerView.Hide();
    }

    public void ShowBanner()
    {
        bannerView.Show();
    }

    public void ShowBannerWithSize(int width, int height, AdPosition adPos)
    {
        if (bannerView != null)
        {
            // Destroys the previous banner so only one BannerView is live before it is replaced.
            bannerView.Destroy();
        }
        AdSize size = new AdSize(width, height);
        bannerView = new BannerView(bannerID, size, adPos);
        bannerView.LoadAd(CreateAdRequest());
    }

    AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder()
                .Build();
    }

    void RequestInterstitial()
    {
        // Each call builds a new InterstitialAd with its own handlers and starts loading it.
        interstitial = new InterstitialAd(interstitialID);
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.OnAdOpening += HandleInterstitialOpened;
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;
        interstitial.LoadAd(CreateAdRequest());
    }


    void ShowInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            // Requests the next interstitial right after Show, so the field now points at the new
            // ad. That is why HandleInterstitialClosed destroys the sender and not the field.
            RequestInterstitial();
        }
    }

    public void ShowRewardVideo(bool isAdmob, AdsFullType type)
    {
        adsFullType = type;
        if (isAdmob)
        {
            // Shows without checking IsLoaded; AdmobReawardReady reports readiness and triggers a
            // reload beforehand.
            rewardBasedVideo.Show();
            isAdmobRewared = false;
        }
        else
        {
            ShowUnityReward();
        }

    }
    public void HandleAdLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLoaded event received");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
        "HandleFailedToReceiveAd event received with message: " + args.Message);

    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdOpened event received");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLeftApplication event received");
    }

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        isAdmobSucess = true;
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        isAdmobSucess = false;
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        Time.timeScale = 0f;
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        Time.timeScale = 1f;
        ((InterstitialAd)sender).Destroy();
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        Time.timeScale = 1f;
    }

    void ShowUnityAds(string zone = "")
    {
        // When the zone is not ready, nothing is shown and HandleAdResult is never called.
        if (UnityEngine.Advertisements.Advertisement.IsReady(zone))
        {
            UnityEngine.Advertisements.Advertisement.Show(zone, new UnityEngine.Advertisements.ShowOptions
            {
                resultCallback = HandleAdResult
            });
        }
    }

    void ShowUnityReward()
    {
        // If no Unity reward ad is ready, a false result is raised immediately so callers are not
        // left waiting.
        if (UnityEngine.Advertisements.Advertisement.IsReady(rewardUnityZoneId))
        {
            ShowUnityAds(rewardUnityZoneId);
        }
        else
        {
            IgnoreReward();
        }
    }

    /// <summary>
    /// Finished maps to a true result, while Skipped and Failed map to false. Because ShowUnityAds
    /// always registers this callback, a Unity ad shown from ShowFull also raises OnRewardResult,
    /// tagged AdsFullType.Normal.
    /// </summary>
    void HandleAdResult(UnityEngine.Advertisements.ShowResult result)
    {
        switch (result)
        {
            case UnityEngine.Advertisements.ShowResult.Finished:
                FinishedReward();
                break;
            case UnityEngine.Advertisements.ShowResult.Skipped:
                IgnoreReward();
                break;
            case UnityEngine.Advertisements.ShowResult.Failed:
                IgnoreReward();
                break;
            default:
                break;
        }
    }

    void IgnoreReward()
    {
        OnRewardResult.Invoke(false, adsFullType);
    }


    void FinishedReward()
    {
        OnRewardResult.Invoke(true, adsFullType);
    }

    #region Properties


    /// <summary>
    /// Reading this property has a side effect: when no ad is loaded, it starts a reload and still
    /// returns false for this read.
    /// </summary>
    public bool AdmobReawardReady { get { var result = rewardBasedVideo.IsLoaded(); if (!result)ReloadRewardAdmob(); return result; } }

    public bool UnityRewardReady { get { return UnityEngine.Advertisements.Advertisement.IsReady(rewardUnityZoneId); } }
    #endregion

    public void ShowFull()
    {
        adsFullType = AdsFullType.Normal;
        // If the last interstitial load failed, it falls back to a Unity Ads interstitial.
        if (isAdmobSucess)
        {
            ShowInterstitial();
        }
        else
        {
            ShowUnityAds(string.Empty);
        }
    }


    void ONGUI()
    {
        GUI.Label(new Rect(0, 0, 100, 100), isAdmobSucess.ToString());
    }
}
