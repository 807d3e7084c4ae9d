/*
 * Thin layer over Unity Ads that shows the "rewardedVideo" placement in two modes: as a
 * full-screen ad whose result is ignored, or as a rewarded ad that raises AdsManager's start,
 * reward and close callbacks. Both Show methods return false when the placement is not ready, so
 * AdsManager can try another network.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsUnity
{
    [HideInInspector]
    public bool isShow;
    public void Start()
    {
        // Initialize the Ads service:
        if (Advertisement.isSupported)
        {
            // The second argument to Initialize turns on test mode.
            Advertisement.Initialize(Config.UNITY_ID_APP, true);
        }
    }
    public void ShowVideo()
    {
        Advertisement.Show();
    }
   
    public bool ShowFullAD()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResultFull };
            Advertisement.Show("rewardedVideo", options);
            return true;
        }
        return false;
    }

    void HandleShowResultFull(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                break;
            case ShowResult.Skipped:

                break;
            case ShowResult.Failed:

                break;
        }
    }

    public bool ShowRewardedAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
            // The start callback fires as soon as Show is called, before the result arrives.
            if (AdsManager.OnStartBasedVideo != null)
            {
                AdsManager.OnStartBasedVideo();
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// OnRewardBasedVideo fires only for Finished, while OnCloseBasedVideo fires for every result,
    /// after any reward.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                if (AdsManager.OnRewardBasedVideo != null)
                {
                    AdsManager.OnRewardBasedVideo();
                }
                break;
            case ShowResult.Skipped:

                break;
            case ShowResult.Failed:

                break;
        }
        if (AdsManager.OnCloseBasedVideo != null)
        {
            AdsManager.OnCloseBasedVideo();
        }
    }
}
