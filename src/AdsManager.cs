/*
 * Singleton that owns one wrapper per ad network and picks which one shows each interstitial or
 * rewarded video. Order lists of network codes ("0" AdMob, "1" Audience Network, "2" Unity Ads)
 * come from FirebaseManager when it has entries, else from a built-in default. A cursor per ad
 * type sets where each attempt starts; after showing, the manager preloads the network at the next
 * cursor. Banners try Audience Network, then AdMob.
 */
using Facebook.Unity;
using UnityEngine;
public class AdsManager : Singleton<AdsManager>
{

	[HideInInspector]
	public int indextWaitVideoFull = 3;
   
    /// <summary>
    /// Rotation cursors: each show starts at this index, wraps past the end, then advances by one
    /// and resets to 0 at the list length.
    /// </summary>
    int countInterstitial;
    int countRewardBasedVideo;
    public AdsAdMob theAdsAdmob;
    public AdsUnity theAdsUnity;
    public AdsFacebook theAdsFacebook;


    public bool isShowBanner;

    /// <summary>
    /// Static so subscribers need no AdsManager reference; AdsFacebook and AdsUnity check each for
    /// null before invoking.
    /// </summary>
    public static DelegateRewardBasedVideo OnRewardBasedVideo;
    public static DelegateRewardBasedVideo OnStartBasedVideo;
    public static DelegateRewardBasedVideo OnCloseBasedVideo;
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != null)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        theAdsAdmob = new AdsAdMob();
        theAdsFacebook = new AdsFacebook();
        theAdsUnity = new AdsUnity();
        // CallAfterSecond is found by name through Invoke 0.3 seconds later, so renaming that
        // method stops network startup.
        Invoke("CallAfterSecond", 0.3f);
    }

    void CallAfterSecond()
    {
        theAdsAdmob.Awake();
        theAdsUnity.Start();
        // ActivateApp needs an initialized SDK, so it runs directly if Init already happened and
        // otherwise from the Init callback.
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            FB.Init(() =>
            {
                FB.ActivateApp();
            });
        }
        GameHelper.authenLeaderboard(Config.LEADER_ID);
    }

    /// <summary>
    /// SHOW INTERSTITIAL ADS
    /// </summary>
    public void ShowInterstitialAds()
    {
        string[] listOrder;
        if (FirebaseManager.Instance != null && FirebaseManager.Instance.arrStringFull.Length > 0)
        {
            listOrder = FirebaseManager.Instance.arrStringFull;
        }
        else
        {
            listOrder = new string[2] { "1" , "0"};
        }
        bool check = false;
        // Example with the default {"1","0"} and cursor 1: i=0 gives index 1, AdMob; if that
        // fails, i=1 gives 2, wrapped to 0, Audience Network. The first network that shows ends
        // the loop.
        for (int i = 0; i < listOrder.Length; i++)
        {
            int tempCount = this.countInterstitial +i;
            while(tempCount >= listOrder.Length)
            {
                tempCount -= listOrder.Length;
            }
         check = SelectInterstitialAds(listOrder[tempCount]);
            if (check)
            {
                break;
            }
        }
        if (!check)
        {
            SelectInterstitialAds("0");
        }
        this.countInterstitial++;
        if (this.countInterstitial >= listOrder.Length)
        {
            this.countInterstitial = 0;
        }
        // Preloads the network the next call will try first; with the default order and cursor 0,
        // the cursor becomes 1 and AdMob is requested.
        LoadInterstitialAds(listOrder[this.countInterstitial]);
    }

    bool SelectInterstitialAds(string numberAds)
    {

        switch (numberAds)
        {
            case "0":
                return theAdsAdmob.ShowInterstitial();
            case "1":
                return theAdsFacebook.ShowInterstitial();
            case "2":
                return theAdsUnity.ShowFullAD();
            default:
                return false;
        }
    }

    /// <summary>
    /// Only AdMob and Audience Network are preloaded; Unity Ads and unknown codes fall through, as
    /// Unity Ads readiness is checked only when showing.
    /// </summary>
    void LoadInterstitialAds(string typeAds)
    {
        switch (typeAds)
        {
            case "0":
                this.theAdsAdmob.RequestInterstitial();
                break;
            case "1":
                this.theAdsFacebook.RequestInterstitial();
                break;
            default:
                break;
        }
    }
    //----------------------------------------------------
    /// <summary>
    /// SHOW BASE VIDEO ADS
    /// </summary>
    public void ShowRewardedVideo()
    {
        string[] listOrder;
        if (FirebaseManager.Instance != null && FirebaseManager.Instance.arrStringReward.Length > 0)
        {
            listOrder = FirebaseManager.Instance.arrStringReward;
        }
        else
        {
            // The default reward order tries Unity Ads first, then AdMob.
            listOrder = new string[2] { "2", "0" };
        }
        bool check = false;
        for (int i = 0; i < listOrder.Length; i++)
        {
            int tempCount = this.countRewardBasedVideo + i;
            while (tempCount >= listOrder.Length)
            {
                tempCount -= listOrder.Length;
            }
            check = SelectRewardedVideo(listOrder[tempCount]);
            if (check)
            {
                break;
            }
        }
        if (!check)
        {
        //  khong hien thi  bat ky quang cao nao 
            check = SelectRewardedVideo("0");
        }
        this.countRewardBasedVideo++;
        if (this.countRewardBasedVideo >= listOrder.Length)
        {
            this.countRewardBasedVideo = 0;
        }
        LoadRewardedVideo(listOrder[this.countRewardBasedVideo]);
    }

    bool SelectRewardedVideo(string numberAds)
    {
        switch (numberAds)
        {
            case "0":
                return theAdsAdmob.ShowRewardBasedVideo();
            case "1":
                return theAdsFacebook.ShowRewardAD();
            case "2":
                return theAdsUnity.ShowRewardedAd();
            default:
                return false;
        }
    }
    void LoadRewardedVideo(string typeAds)
    {
        switch (typeAds)
        {
            case "0":
                this.theAdsAdmob.RequestRewardBasedVideo();
                break;
            case "1":
                this.theAdsFacebook.RequestRewardAD();
                break;
            default:
                break;
        }
    }

    //----------------------------------------------------
    /// <summary>
    /// SHOW BANNER ADS
    /// </summary>

     public void RequestBannerAds()
     {
         this.theAdsFacebook.RequestBanner();
     }

    /// <summary>
    /// Clearing isShowBanner first also keeps an Audience Network banner that finishes loading
    /// later away from the top.
    /// </summary>
    public void HideBanner()
    {
        isShowBanner = false;
        theAdsFacebook.HideBanner();
        theAdsAdmob.HideBanner();
    }

    /// <summary>
    /// Only when neither loaded banner can show is a new Audience Network banner requested, and its
    /// failure handler turns to AdMob.
    /// </summary>
    public void ShowBanner()
    {
        isShowBanner = true;
        if (!this.theAdsFacebook.ShowBanner())
        {
            if (!this.theAdsAdmob.ShowBanner())
            {
                this.RequestBannerAds();
            }
        }
    }

}
