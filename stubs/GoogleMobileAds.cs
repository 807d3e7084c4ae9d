// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): no network; an ad loads at once unless
// its unit id is empty, then OnAdFailedToLoad runs. Showing logs a line naming AdMob and
// the id; the reward and the close follow on the next frame.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => Console.WriteLine("AdMob: initialised for app " + appId);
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
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Top
    }

    public abstract class Ad
    {
        protected readonly string adUnitId;
        protected bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdFailedToLoad, OnAdClosed;

        protected Ad(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = !string.IsNullOrEmpty(adUnitId);
            (loaded ? OnAdLoaded : OnAdFailedToLoad)?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => loaded;

        /// <summary>Logs the ad, then closes it on the next frame, after the given step.</summary>
        protected void Present(string kind, Action beforeClose)
        {
            loaded = false;
            Console.WriteLine("AdMob: " + kind + " " + adUnitId + " shown");
            Engine.NextFrame(() =>
            {
                beforeClose?.Invoke();
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }

    public class BannerView : Ad
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base(adUnitId) { }

        public void Destroy() => loaded = false;

        public void Show() => Console.WriteLine("AdMob: banner " + adUnitId + " shown");

        public void Hide() => Console.WriteLine("AdMob: banner " + adUnitId + " hidden");
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId) : base(adUnitId) { }

        public void Destroy() => loaded = false;

        public void Show() => Present("interstitial", null);
    }

    public class RewardedAd : Ad
    {
        public event EventHandler<EventArgs> OnUserEarnedReward;

        public RewardedAd(string adUnitId) : base(adUnitId) { }

        public void Show() => Present("rewarded video", () => OnUserEarnedReward?.Invoke(this, EventArgs.Empty));
    }
}
