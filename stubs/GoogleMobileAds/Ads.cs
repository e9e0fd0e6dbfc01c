// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api). No network: every load succeeds at
// once, a shown ad is used up, and AdLog.Shown keeps each ad shown, in order, for the host to report.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class AdLog
    {
        public static readonly List<string> Shown = new List<string>();

        internal static void Show(string ad)
        {
            Shown.Add(ad);
            Debug.Log("Ad shown: " + ad);
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class Reward : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }

    public class BannerView
    {
        readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) => this.position = position;

        /// <summary>A banner shows as soon as it loads.</summary>
        public void LoadAd(AdRequest request) => AdLog.Show("banner at " + position);
    }

    public class InterstitialAd
    {
        bool loaded;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) => loaded = true;
        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            AdLog.Show("interstitial");
        }
    }

    public class RewardBasedVideoAd
    {
        bool loaded;

        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId) => loaded = true;
        public bool IsLoaded() => loaded;

        /// <summary>The viewer watches the video to the end: rewarded, then closed.</summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            AdLog.Show("rewarded video");
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
