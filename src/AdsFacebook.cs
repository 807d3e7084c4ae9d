/*
 * Wraps Audience Network banner, interstitial and a second interstitial used as a rewarded slot,
 * each kept in a field. A non-null field means an ad exists, so the Request methods then do
 * nothing; a failed load or a close disposes it and nulls the field so the next request starts
 * over. The isLoaded flags tell AdsManager whether Show can succeed, and a false return lets it
 * try another network.
 */
using UnityEngine;
using UnityEngine.UI;
using AudienceNetwork;
public class AdsFacebook
{
    public AdView adView;
    public AdPosition currentAdViewPosition;

    public InterstitialAd interstitialAd;
    public InterstitialAd rewardAd;

    /// <summary>
    /// Set only by the load callbacks and cleared when the ad is shown, so true means one loaded ad
    /// that has not been shown.
    /// </summary>
    public bool isLoadedFull;
    public bool isLoadedReward;

    public void RequestBanner()
    {
        if (adView != null)
        {
            return;
        }
        adView = new AdView(Config.FB_BANNER, AdSize.BANNER_HEIGHT_50);
        adView.Register(Singleton<AdsManager>.Instance.gameObject);

     
        // isShowBanner is read when loading finishes, so a HideBanner call made while loading
        // still keeps the banner off the TOP position.
        adView.AdViewDidLoad = (delegate
        {
            if (Singleton<AdsManager>.Instance.isShowBanner == true)
            {
                adView.Show(AdPosition.TOP);
            }
            else
            {
                adView.Show(10000);
            }
        });

        // On failure the AdMob banner is requested instead, and this view is disposed and nulled
        // so a later RequestBanner builds a fresh one.
        adView.AdViewDidFailWithError = (delegate (string error)
        {
			Singleton<AdsManager>.Instance.theAdsAdmob.RequestBanner();
            adView.Dispose();
            adView = null;
        });

        adView.AdViewWillLogImpression = (delegate
        {

        });

        adView.AdViewDidClick = (delegate
        {
        });

        adView.LoadAd();
    }

    public void HideBanner()
    {
        if (adView)
        {
            this.currentAdViewPosition = AdPosition.CUSTOM;
            adView.Show(10000);
        }
    }

    public bool ShowBanner()
    {
        if (adView)
        {
            adView.Show(AdPosition.TOP);
            return true;
        }
        return false;
    }

    public void RequestInterstitial()
    {
        if (interstitialAd != null)
        {
            return;
        }
        interstitialAd = new InterstitialAd(Config.FB_FULL);
        interstitialAd.Register(Singleton<AdsManager>.Instance.gameObject);
        interstitialAd.InterstitialAdDidLoad = (delegate ()
        {
            this.isLoadedFull = true;
        });
        // A failed load leaves isLoadedFull false, so the next ShowInterstitial call requests
        // again.
        interstitialAd.InterstitialAdDidFailWithError = (delegate (string error)
        {
            
            interstitialAd.Dispose();
            interstitialAd = null;
        });
        interstitialAd.InterstitialAdWillLogImpression = (delegate ()
        {
           
            
        });
        interstitialAd.InterstitialAdDidClick = (delegate ()
        {
        });
        // Closing disposes the shown ad and starts loading a replacement at once for the next
        // break.
        interstitialAd.InterstitialAdDidClose = (delegate ()
        {
            interstitialAd.Dispose();
            interstitialAd = null;
            this.RequestInterstitial();
        });
        interstitialAd.LoadAd();
    }

    public bool ShowInterstitial()
    {
        if (this.isLoadedFull)
        {
            interstitialAd.Show();
            isLoadedFull = false;
            return true;
        }
        else
        {
            // Not ready: start a load for later and return false so the caller can try another
            // network.
            this.RequestInterstitial();
            return false;
        }
    }

    public void RequestRewardAD()
    {
        if (rewardAd != null)
        {
            return;
        }
        rewardAd = new InterstitialAd(Config.FB_REWARD);
        rewardAd.Register(Singleton<AdsManager>.Instance.gameObject);
        rewardAd.InterstitialAdDidLoad = (delegate ()
        {
            isLoadedReward = true;
        });
        rewardAd.InterstitialAdDidFailWithError = (delegate (string error)
        {
            rewardAd.Dispose();
            rewardAd = null;
        });
        rewardAd.InterstitialAdWillLogImpression = (delegate ()
        {

        });
        rewardAd.InterstitialAdDidClick = (delegate ()
        {
        });
        // The reward callback is raised on close, whatever the viewer did before closing; then the
        // slot is reloaded.
        rewardAd.InterstitialAdDidClose = (delegate ()
        {
            if (AdsManager.OnRewardBasedVideo != null)
            {
                AdsManager.OnRewardBasedVideo();
            }
            rewardAd.Dispose();
            rewardAd = null;
            this.RequestRewardAD();
        });
        rewardAd.LoadAd();
    }

    public bool ShowRewardAD()
    {
        if (isLoadedReward)
        {
            rewardAd.Show();
            isLoadedReward = false;
            // Fires right after Show is called, before any close event.
            if (AdsManager.OnStartBasedVideo != null)
            {
                AdsManager.OnStartBasedVideo();
            }
            return true;
        }
        else
        {
            RequestRewardAD();
            return false;
        }
    }
}
