// Stand-in for the game's ad wrappers (AdmobController, UnityAdsController, CUtils): no ad is ever
// available; an interstitial is not shown, and a rewarded video reports Failed through Unity Ads'
// stand-in, so no reward is ever paid. Each wrapper is always there through its static instance.
using System;
using UnityEngine.Advertisements;

public class AdmobController
{
    /// <summary>The rewarded video's events (none is ever raised: no ad plays).</summary>
    public class RewardBasedVideo
    {
        public event EventHandler<EventArgs> OnAdClosed;
    }

    public static readonly AdmobController instance = new AdmobController();

    public readonly RewardBasedVideo rewardBasedVideo = new RewardBasedVideo();

    public bool IsAdAvailable() { return false; }

    public void ShowInterstitial() { }
}

public class UnityAdsController
{
    public static readonly UnityAdsController instance = new UnityAdsController();

    public string ACTION_NAME = "rewarded_video";

    public void ShowUnityRewardVideoWithCallback(Action<ShowResult> callback)
    {
        Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = callback });
    }
}

public static class CUtils
{
    /// <summary>Called after a finished video; none ever finishes, so there is no time to keep.</summary>
    public static void SetActionTime(string actionName) { }
}
