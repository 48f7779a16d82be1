/*
 * Exposes parameterless public methods that each forward one call to the AdsManager singleton, so
 * they can be bound to events that pass no arguments. Every method reads AdsManager.Instance,
 * which is set in AdsManager.Awake, so an AdsManager must already be loaded in a scene before any
 * of these run. The rewarded calls pass a fixed reward type and amount, and the same pair comes
 * back through AdsManager.OnRewardedVideoCallBack when the ad completes.
 */
using UnityEngine;

public class AdTEst : MonoBehaviour {


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    public void ShoWBanner()
    {
        AdsManager.Instance.ShowBanner();
    }
    public void Hide()
    {
        AdsManager.Instance.HideBanner();

    }
    public void UnitySkip()
    {
        AdsManager.Instance.ShowUnitySkippable();
    }
    public void UnityRewarded()
    {
        AdsManager.Instance.ShowUnityAds_RewardedVideo(AdsManager.RewardType.Cash,1);
    }
    public void Interstitial()
    {
        AdsManager.Instance.ShowAdmobInterstetials();
    }
    public void Rewarded()
    {
        AdsManager.Instance.ShowAdmobRewardedVideo(AdsManager.RewardType.DoubleReward, 1);
    }
    public void loading()
    {
        AdsManager.Instance.LoadingAd();
    }
    public void Pause()
    {
        AdsManager.Instance.GamePauseAd();
    }
    public void Fail()
    {
        AdsManager.Instance.GameFailAd();
    }
    public void Comp()
    {
        AdsManager.Instance.GameCompAd();
    }
    public void Exit()
    {
        AdsManager.Instance.ExitAd();
    }
    public void Setting()
    {
        AdsManager.Instance.SettingAd();
    }
    public void next()
    {
        AdsManager.Instance.NextButton();
    }
    public void Replay()
    {
        AdsManager.Instance.ReplayButton();
    }
    public void Home()
    {
        AdsManager.Instance.HomeButton();
    }
    public void Rewardedvideo()
    {
        // Goes through AdsManager's fallback, trying Unity Ads first and then AdMob. If AdMob
        // plays the ad and grants the reward, subscribers receive (Completed, Gold, 2).
        AdsManager.Instance.RewardedVideo(AdsManager.RewardType.Gold, 2);
    }

}
