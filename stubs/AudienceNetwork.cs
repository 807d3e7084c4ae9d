// Stand-in for Meta's Audience Network SDK (AudienceNetwork): no network; an ad loads at once unless its
// placement id is empty, then the failure callback runs. Showing logs a line naming the network and the
// id; an interstitial's close callback runs on the next frame.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public enum AdPosition { CUSTOM, TOP }

    public enum AdSize { BANNER_HEIGHT_50 }

    public abstract class Ad
    {
        protected readonly string placementId;
        private bool disposed;

        protected Ad(string placementId)
        {
            this.placementId = placementId;
        }

        public void Register(GameObject gameObject) { }

        public void Dispose() => disposed = true;

        /// <summary>A disposed ad tests false.</summary>
        public static implicit operator bool(Ad ad) => ad != null && !ad.disposed;

        protected void Load(Action didLoad, Action<string> didFail)
        {
            if (string.IsNullOrEmpty(placementId))
            {
                didFail?.Invoke("No fill");
            }
            else
            {
                didLoad?.Invoke();
            }
        }
    }

    public class AdView : Ad
    {
        public Action AdViewDidLoad, AdViewWillLogImpression, AdViewDidClick;
        public Action<string> AdViewDidFailWithError;

        public AdView(string placementId, AdSize size) : base(placementId) { }

        public void LoadAd() => Load(AdViewDidLoad, AdViewDidFailWithError);

        public void Show(AdPosition position) => Console.WriteLine("Audience Network: banner " + placementId + " shown at " + position);

        /// <summary>Places the banner at a y offset; 10000 is off the screen.</summary>
        public void Show(double y) => Console.WriteLine("Audience Network: banner " + placementId + " moved to y " + y);
    }

    public class InterstitialAd : Ad
    {
        public Action InterstitialAdDidLoad, InterstitialAdWillLogImpression, InterstitialAdDidClick, InterstitialAdDidClose;
        public Action<string> InterstitialAdDidFailWithError;

        public InterstitialAd(string placementId) : base(placementId) { }

        public void LoadAd() => Load(InterstitialAdDidLoad, InterstitialAdDidFailWithError);

        public void Show()
        {
            Console.WriteLine("Audience Network: interstitial " + placementId + " shown");
            Engine.NextFrame(() => InterstitialAdDidClose?.Invoke());
        }
    }
}
