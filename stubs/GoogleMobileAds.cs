// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api). There is no ad network: a load succeeds
// at once, a shown ad is printed and used up. An interstitial object is used once: after it has
// shown, it loads nothing more. An interstitial load fails only while a test sets
// InterstitialAd.LoadFails, and then reports it on the next frame, never at once.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            Debug.Log("Google Mobile Ads initialized with app ID " + appId);
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition
    {
        Bottom
    }

    public class BannerView
    {
        readonly string adUnitId;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("Google banner loads " + adUnitId);
        }

        public void Show()
        {
            Debug.Log("Google banner shows");
        }

        public void Hide()
        {
            Debug.Log("Google banner hides");
        }
    }

    public class InterstitialAd
    {
        public static bool LoadFails;

        readonly string adUnitId;
        bool loaded;
        bool shown;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            if (shown)
            {
                Debug.Log("Google interstitial was shown and loads nothing more");
                return;
            }
            Debug.Log("Google interstitial loads " + adUnitId);
            if (LoadFails)
            {
                EngineHost.NextFrame(() => OnAdFailedToLoad?.Invoke(this, EventArgs.Empty));
                return;
            }
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            Debug.Log("Google interstitial shows " + adUnitId);
            loaded = false;
            shown = true;
            // In the real SDK, OnAdClosed fires only when the user dismisses the ad; here it fires
            // inside Show.
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class Reward : EventArgs
    {
    }

    public class RewardBasedVideoAd
    {
        string adUnitId;
        bool loaded;

        public static RewardBasedVideoAd Instance { get; internal set; } = new RewardBasedVideoAd();

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Debug.Log("Google rewarded video loads " + adUnitId);
            this.adUnitId = adUnitId;
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            Debug.Log("Google rewarded video shows " + adUnitId);
            loaded = false;
            // The reward and the close both fire synchronously inside Show, reward first, whereas
            // the real SDK reports them after the video has played.
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
