/*
 * Drives the Google Mobile Ads API. Awake must run first: it initialises with the app id and
 * starts loading one interstitial and one rewarded video. Each Request method returns early while
 * its field is set, so the failure and close handlers clear the field before a new request. The
 * rewarded video reports its start, reward and close through AdsManager's static callbacks.
 */
using GoogleMobileAds.Api;
/// <summary>
/// Loads and shows AdMob banner, interstitial and rewarded video ads; each ad object is destroyed
/// and nulled on failure or close (the rewarded video, which has no Destroy, is only nulled).
/// </summary>
public class AdsAdMob
{
    public BannerView bannerView;

    public InterstitialAd interstitial;
    public RewardedAd rewardBasedVideo;

    public void Awake()
    {
        MobileAds.Initialize(Config.ADMOB_ID_APP);
        this.RequestInterstitial();
        this.RequestRewardBasedVideo();
    }

    public void RequestBanner()
    {
        // A banner that already exists is kept, so repeated calls create at most one.
        if (bannerView != null)
        {
            return;
        }
        bannerView = new BannerView(Config.ADMOB_BANNER, AdSize.Banner, AdPosition.Top);
        bannerView.OnAdLoaded += (delegate
        {
            // Whether to show or hide is decided when the banner loads, from AdsManager's flag at
            // that moment.
            if (Singleton<AdsManager>.Instance.isShowBanner == true)
            {
                bannerView.Show();
            }
            else
            {
                bannerView.Hide();
            }
        });
        bannerView.OnAdFailedToLoad += (delegate
        {
            bannerView.Destroy();
            // Clearing the field lets the next RequestBanner build a new banner.
            bannerView = null;
        });
        bannerView.LoadAd(new AdRequest.Builder().Build());
    }

    public void HideBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    public bool ShowBanner()
    {
        if (bannerView != null)
        {
            bannerView.Show();
            return true;
        }
        return false;
    }

    public void RequestInterstitial()
    {
        if (interstitial != null)
        {
            return;
        }
        interstitial = new InterstitialAd(Config.ADMOB_FULL);
        interstitial.OnAdFailedToLoad += (delegate
        {
            interstitial.Destroy();
            interstitial = null;
        });
        interstitial.OnAdClosed += (delegate
        {
            interstitial.Destroy();
            interstitial = null;
            // After a close the ad is replaced, so a fresh interstitial is loading for the next
            // show.
            this.RequestInterstitial();
        });
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    public bool ShowInterstitial()
    {
        // Showing needs a loaded ad; otherwise a request starts and false tells the caller nothing
        // was shown.
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
            return true;
        }
        this.RequestInterstitial();
        return false;
    }

    public void RequestRewardBasedVideo()
    {
        if (rewardBasedVideo != null)
        {
            return;
        }
        rewardBasedVideo = new RewardedAd(Config.ADMOB_REWARD);
        rewardBasedVideo.OnAdFailedToLoad += (delegate
        {
            // The ad is only cleared here; the next failed show requests again.
            rewardBasedVideo = null;
        });
        rewardBasedVideo.OnUserEarnedReward += (delegate
        {
            if (AdsManager.OnRewardBasedVideo != null)
            {
                AdsManager.OnRewardBasedVideo();
            }
        });
        rewardBasedVideo.OnAdClosed += (delegate
        {
            if (AdsManager.OnCloseBasedVideo != null)
            {
                AdsManager.OnCloseBasedVideo();
            }
            // The field must be null before the request, which returns early while it is set.
            rewardBasedVideo = null;
            this.RequestRewardBasedVideo();
        });
        rewardBasedVideo.LoadAd(new AdRequest.Builder().Build());
    }

    public bool ShowRewardBasedVideo()
    {
        if (rewardBasedVideo != null && rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
            // OnStartBasedVideo runs right after Show, before the reward and close callbacks.
            if (AdsManager.OnStartBasedVideo != null)
            {
                AdsManager.OnStartBasedVideo();
            }
            return true;
        }
        this.RequestRewardBasedVideo();
        return false;
    }
}
