/*
 * Runs two ad networks, Unity Ads and Google Mobile Ads (AdMob), behind one singleton that
 * persists across scene loads. Awake keeps the first instance and destroys later copies. Start
 * then initializes Unity Ads and starts loading an AdMob banner, interstitial and rewarded video.
 * The game-event methods at the end choose a network by readiness and fall back to the other one.
 * A rewarded show on either network stores the reward type and amount in shared fields, and the
 * completion handlers pass those fields to OnRewardedVideoCallBack, so subscribers get whatever
 * the most recent show stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
public class AdsManager : MonoBehaviour, Ads
{
    public static AdsManager Instance = null;

    public delegate void OnRewardedVideo(VideoResults result, RewardType reward, int amount);
    /// <summary>
    /// Raised by HandleShowResult for Unity Ads and by RewardBasedVideo_OnAdRewarded for AdMob.
    /// Both handlers read the shared reward and rewardamount fields.
    /// </summary>
    public event OnRewardedVideo OnRewardedVideoCallBack;
    public enum RewardType
    {
        Cash,
        Gold,
        DoubleReward

    }
    public enum VideoResults
    {
        Completed,
        Failed,
        Skip
    }

    [Space(15)]
    [Header("Unity Ads")]
    public string UnityAdsIds;
    private VideoResults videoresult;
    /// <summary>
    /// Set just before a rewarded show and read back in the completion handlers. A second rewarded
    /// show that starts before the first callback arrives overwrites them.
    /// </summary>
    private RewardType reward;
    private int rewardamount;
    /// <summary>
    /// Placement used for rewarded Unity Ads. Skippable and game-event shows use the default
    /// placement instead.
    /// </summary>
    private string UnityAds_zoneID = "rewardedVideo";
    public static bool isInitialized;
    /// <summary>
    /// When on, Unity Ads initializes in test mode, and the banner, interstitial and rewarded
    /// requests each use a fixed ad unit ID written in the code instead of the configured one.
    /// </summary>
    public bool isTestModeOn;


    [Header("Google Mobile Ads Ids")]
    [Space(15)]
    public string admobAppId;
    public string admobBannerId;
    public string admobInterstitialId;
    public string admobRewardBasedVideoAdId;
    BannerView bannerView;
    InterstitialAd interstitial;
    RewardBasedVideoAd rewardBasedVideo;
    IEnumerator coroutine;
    AdRequest request;


    void Awake()
    {


        // The first instance becomes the shared one and survives scene loads. Any later copy
        // destroys its whole GameObject, so other components on that object are removed as well.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        else if (Instance != null)
        {
            Destroy(gameObject);
        }
    }


    // Use this for initialization
    void Start()
    {
        InitializeAds();
    }


    // Update is called once per frame
    void Update()
    {

    }
    void InitializeAds()
    {
        isInitialized = true;
        InitializingUnityAds();
        InitializeAdmob();
    }

    #region Unity Ads
    private void InitializingUnityAds()
    {
        // The checks run in order. Initialize runs only when a game ID is set, the platform is
        // supported and Unity Ads is not yet initialized.
        if (string.IsNullOrEmpty(UnityAdsIds))
        {
            Debug.LogError("Failed to initialize Unity Ads. Game ID is null or empty.");
        }
        else if (Advertisement.isSupported == false)
        {
            Debug.LogWarning("Unable to initialize Unity Ads. Platform not supported.");
        }
        else if (Advertisement.isInitialized == true)
        {
            Debug.Log("Unity Ads is already initialized.");
        }
        else
        {

            Debug.Log(string.Format("Initialize Unity Ads using Game ID {0} with Test Mode {1}.", UnityAdsIds, isTestModeOn ? "enabled" : "disabled"));
            if (isTestModeOn)
            {
                Advertisement.Initialize(UnityAdsIds, isTestModeOn);
            }
            else
            {
                Advertisement.Initialize(UnityAdsIds);
            }

        }
    }
    bool hasUnityAds_SkippableVideo()
    {
        if (Advertisement.isInitialized == false)
        {
            return false;
        }

        else
        {
            // IsReady with no placement checks the default placement, which is the one that Show()
            // with no arguments plays.
            return Advertisement.IsReady();
        }
    }

    public bool hasUnityAds_RewardedVideo()
    {
        if (Advertisement.isInitialized == false)
        {
            return false;
        }
        else
        {
            return Advertisement.IsReady(UnityAds_zoneID);
        }
    }

    public void ShowUnitySkippable()
    {
        if (Advertisement.isInitialized == false)
        {
            return;
        }
        else
        {
            Advertisement.Show();
        }

    }
    IEnumerator ShowAdWhenReady()
    {
        while (!Advertisement.IsReady())
        {
            yield return null;
        }

        Advertisement.Show();
    }
    public void ShowUnityAds_RewardedVideo(RewardType rewardType, int valueOfReward)
    {
        if (Advertisement.isInitialized == false)
        {
            return;
        }
        else
        {
            // If the rewarded placement is not ready, nothing is shown and no callback is raised.
            if (Advertisement.IsReady(UnityAds_zoneID))
            {
                // Stored before Show so that HandleShowResult can report them once the ad ends.
                rewardamount = valueOfReward;
                reward = rewardType;
                ShowOptions showOptions = new ShowOptions();
                showOptions.resultCallback = HandleShowResult;
                Advertisement.Show(UnityAds_zoneID, showOptions);
            }
        }
    }
    /// <summary>
    /// Maps the Unity Ads result to VideoResults. Any result outside the three cases leaves
    /// videoresult at its previous value. The event fires for every outcome, so subscribers see
    /// Skip and Failed as well as Completed.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.LogWarning("Video was completed.");
                videoresult = VideoResults.Completed;
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                videoresult = VideoResults.Skip;
                break;
            case ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                videoresult = VideoResults.Failed;
                break;
        }
        if (OnRewardedVideoCallBack != null)
        {
            OnRewardedVideoCallBack(videoresult, reward, rewardamount);
        }
    }
    #endregion
    #region Admob Ads
    void InitializeAdmob()
    {
        MobileAds.Initialize(admobAppId);
        RequestBanner();
        RequestInterstitial();
        RequestRewardedVideo();
    }
    /// <summary>
    /// Each call builds a new BannerView. The request declared inside is a local and does not touch
    /// the request field that the interstitial code uses.
    /// </summary>
    void RequestBanner()
    {
        if (!isTestModeOn)
        {
            bannerView = new BannerView(admobBannerId, AdSize.SmartBanner, AdPosition.Bottom);
        }
        else
        {
            bannerView = new BannerView("ca-app-pub-3940256099942544/6300978111", AdSize.SmartBanner, AdPosition.Bottom);
        }

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();

        // Load the banner with the request.
        bannerView.LoadAd(request);



    }
    /// <summary>
    /// Builds a fresh InterstitialAd on each call, so the handlers are attached to the new object.
    /// The request field is refreshed here for later reloads in ShowAdmobInterstetials.
    /// </summary>
    void RequestInterstitial()
    {
        if (!isTestModeOn)
        {
            interstitial = new InterstitialAd(admobInterstitialId);
        }
        else
        {
            interstitial = new InterstitialAd("ca-app-pub-3940256099942544/1033173712");
        }
        // Closing the ad and failing to load both request a new one, so a failed load is retried
        // at once, every time it fails.
        interstitial.OnAdClosed += Interstitial_OnAdClosed;
        interstitial.OnAdFailedToLoad += Interstitial_OnAdClosed;
        interstitial.OnAdLoaded += Interstitial_OnAdLoaded;
        // Create an empty ad request.
        request = new AdRequest.Builder().Build();

        // Load the interstitial with the request.
        interstitial.LoadAd(request);
    }
    private void Interstitial_OnAdLoaded(object sender, EventArgs e)
    {

    }
    private void Interstitial_OnAdClosed(object sender, EventArgs e)
    {
        // The field is assigned in RequestInterstitial only after the handlers are attached, so
        // this check skips the reload while that field is still null.
        if (request != null)
        {
            RequestInterstitial();
        }
    }
    void RequestRewardedVideo()
    {
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // RewardBasedVideoAd.Instance is one shared object, so every reload reuses it and keeps
        // any handlers already attached to it.
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        if (!isTestModeOn)
        {
            rewardBasedVideo.LoadAd(request, admobRewardBasedVideoAdId);
        }
        else
        {
            rewardBasedVideo.LoadAd(request, "ca-app-pub-3940256099942544/5224354917");
        }

    }
    public void ShowBanner()
    {
        if (bannerView != null)
        {
            bannerView.Show();
        }
    }
    public void HideBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }
    public bool HasRewardedVideo()
    {
        // Stays false until RequestRewardedVideo has run from Start.
        if (rewardBasedVideo == null)
        {
            return false;
        }

        return rewardBasedVideo.IsLoaded();
    }
    bool HasInterstitial()
    {
        if (interstitial == null)
        {
            return false;
        }
        return interstitial.IsLoaded();
    }
    public void ShowAdmobInterstetials()
    {
        if (interstitial == null)
        {
            return;
        }
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            // When nothing is loaded, this starts another load on the same object with the stored
            // request and shows no ad on this call.
            if (request != null)
            {
                interstitial.LoadAd(request);
            }

        }
    }
    public void ShowAdmobRewardedVideo(RewardType rewardType, int rewardAmount)
    {
        if (rewardBasedVideo == null)
        {
            return;
        }

        // If nothing is loaded, nothing is shown and no load starts here. Loads come only from
        // InitializeAdmob and the close handler.
        if (rewardBasedVideo.IsLoaded())
        {
            reward = rewardType;
            rewardamount = rewardAmount;
            // Removing each handler before adding it keeps exactly one subscription per handler on
            // the shared object, however many times this runs.
            rewardBasedVideo.OnAdRewarded -= RewardBasedVideo_OnAdRewarded;
            rewardBasedVideo.OnAdRewarded += RewardBasedVideo_OnAdRewarded;
            rewardBasedVideo.OnAdClosed -= RewardBasedVideo_OnAdClosed;
            rewardBasedVideo.OnAdClosed += RewardBasedVideo_OnAdClosed;
            rewardBasedVideo.Show();

        }
    }

    /// <summary>
    /// Runs only when the reward is granted. Closing early reports nothing, so this network never
    /// reports Skip or Failed.
    /// </summary>
    private void RewardBasedVideo_OnAdRewarded(object sender, Reward e)
    {
        videoresult = VideoResults.Completed;
        if (OnRewardedVideoCallBack != null)
        {
            OnRewardedVideoCallBack(videoresult, reward, rewardamount);
        }
    }

    private void RewardBasedVideo_OnAdClosed(object sender, EventArgs e)
    {
        // Reloads after every close, whether or not a reward was granted, so a later
        // HasRewardedVideo check can succeed.
        RequestRewardedVideo();
    }

    #endregion
    #region Ads Calls
    /// <summary>
    /// LoadingAd, NextButton, HomeButton, ExitAd and ReplayButton prefer a loaded AdMob
    /// interstitial. Otherwise they call Advertisement.Show() on the default Unity Ads placement.
    /// </summary>
    public void LoadingAd()
    {
        if (HasInterstitial() == true)
        {
            ShowAdmobInterstetials();
        }
        else
        {
            Advertisement.Show();
        }
    }
    /// <summary>
    /// GamePauseAd, GameFailAd, GameCompAd and SettingAd use the opposite order. They show the
    /// Unity Ads default placement if it is ready, and otherwise fall back to the AdMob
    /// interstitial, which may only start a reload.
    /// </summary>
    public void GamePauseAd()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else
        {
            ShowAdmobInterstetials();
        }
    }
    public void GameFailAd()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else
        {
            ShowAdmobInterstetials();
        }
    }
    public void GameCompAd()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else
        {
            ShowAdmobInterstetials();
        }
    }
    public void NextButton()
    {
        if (HasInterstitial() == true)
        {
            ShowAdmobInterstetials();
        }
        else
        {
            Advertisement.Show();
        }
    }
    public void HomeButton()
    {
        if (HasInterstitial() == true)
        {
            ShowAdmobInterstetials();
        }
        else
        {
            Advertisement.Show();
        }
    }
    public void SettingAd()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else
        {
            ShowAdmobInterstetials();
        }
    }
    public void ExitAd()
    {
        if (HasInterstitial() == true)
        {
            ShowAdmobInterstetials();
        }
        else
        {
            Advertisement.Show();
        }
    }

    public void ReplayButton()
    {
        if (HasInterstitial() == true)
        {
            ShowAdmobInterstetials();
        }
        else
        {
            Advertisement.Show();
        }
    }
    /// <summary>
    /// Tries the Unity Ads rewarded placement first, then a loaded AdMob rewarded video. If neither
    /// is ready, nothing is shown and OnRewardedVideoCallBack is not raised.
    /// </summary>
    public void RewardedVideo(RewardType rewardType, int rewardAmount)
    {
        if (Instance.hasUnityAds_RewardedVideo())
        {
            ShowUnityAds_RewardedVideo(rewardType, rewardAmount);
        }
        else
        {
            if (Instance.HasRewardedVideo() == true)
            {
                ShowAdmobRewardedVideo(rewardType, rewardAmount);
            }
        }
    }
    #endregion
}
