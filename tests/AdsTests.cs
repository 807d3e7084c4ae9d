/*
 * Tests of which ad network AdsManager shows, driven by FirebaseManager's remote order arrays. The
 * Shown helper runs one call and a frame, then takes the network name from the first log line
 * containing " shown". One test serves that order as JSON from a LocalServer by pointing the
 * static Config.FIREBASE_URL at it for the scene's run. The banner test blanks the Audience
 * Network banner id for a frame and expects AdMob to carry the banner.
 */
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

public class AdsTests : SceneTest
{
    [Fact]
    public void WithoutARemoteOrderInterstitialsFallToAdMobThenRotate()
    {
        SceneGame.Run(0.5f);
        Assert.Empty(Singleton<FirebaseManager>.Instance.arrStringFull);
        AdsManager ads = Singleton<AdsManager>.Instance;
        // With no remote order, the test expects AdMob for the first two interstitials and
        // Audience Network for the third.
        Assert.Equal(new[] { "AdMob", "AdMob", "Audience Network" }, Enumerable.Range(0, 3).Select(i => Shown(ads.ShowInterstitialAds)));
    }

    [Fact]
    public void TheRotatingIndexWrapsAroundTheRemoteOrder()
    {
        SceneGame.Run(0.5f);
        // The assertions below pair the entries with networks as "0" AdMob, "1" Audience Network
        // and "2" Unity Ads, so five calls walk 2, 0, 1, then wrap back to 2 and 0.
        Singleton<FirebaseManager>.Instance.arrStringFull = new[] { "2", "0", "1" };
        AdsManager ads = Singleton<AdsManager>.Instance;
        Assert.Equal(new[] { "Unity Ads", "AdMob", "Audience Network", "Unity Ads", "AdMob" }, Enumerable.Range(0, 5).Select(i => Shown(ads.ShowInterstitialAds)));
        // After five calls the index still moves on, and a one-entry list can only give its single
        // entry, "1", which is Audience Network.
        Singleton<FirebaseManager>.Instance.arrStringFull = new[] { "1" };
        Assert.Equal("Audience Network", Shown(ads.ShowInterstitialAds));
    }

    [Fact]
    public void TheRemoteOrderIsReadOverHttpAndPicksTheRewardedVideosNetwork()
    {
        string url = Config.FIREBASE_URL;
        using (LocalServer server = new LocalServer(Encoding.UTF8.GetBytes("{\"full\":[\"2\",\"0\",\"1\"],\"reward\":[\"0\",\"2\"]}")))
        {
            // Config is static, so the finally restores the real URL even if the run throws;
            // otherwise later tests would fetch from a server already stopped.
            Config.FIREBASE_URL = server.url + "ads.json";
            try
            {
                SceneGame.Run(0.5f);
            }
            finally
            {
                Config.FIREBASE_URL = url;
            }
        }
        FirebaseManager firebase = Singleton<FirebaseManager>.Instance;
        Assert.Equal(new[] { "2", "0", "1" }, firebase.arrStringFull);
        Assert.Equal(new[] { "0", "2" }, firebase.arrStringReward);
        // The reward order starts with "0", so the first rewarded video is expected from AdMob;
        // changing the list to "2" switches it to Unity Ads.
        Assert.Equal("AdMob", Shown(Singleton<AdsManager>.Instance.ShowRewardedVideo));
        firebase.arrStringReward = new[] { "2" };
        Assert.Equal("Unity Ads", Shown(Singleton<AdsManager>.Instance.ShowRewardedVideo));
    }

    [Fact]
    public void TheBannerFallsBackToAdMobAndHides()
    {
        string banner = Config.FB_BANNER;
        // With an empty Audience Network banner id, the test expects AdMob's banner id to be shown
        // and then hidden.
        Config.FB_BANNER = "";
        try
        {
            SceneGame.Frame();
            Singleton<AdsManager>.Instance.HideBanner();
        }
        finally
        {
            Config.FB_BANNER = banner;
        }
        Assert.Contains("AdMob: banner YOUR_ADMOB_BANNER_ID shown", Log);
        Assert.Contains("AdMob: banner YOUR_ADMOB_BANNER_ID hidden", Log);
    }
}
