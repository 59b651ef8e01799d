using UnityEngine;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;
using System;

public class AdsManager : MonoBehaviour {
    private RewardBasedVideoAd rewardBasedVideo;
    public static AdsManager main;
    private void Start()
    {
        if (main)
        {
            if (main != this)
            {
                Destroy(this);
                return;
            }
        }
        else
        {
            main = this;
        }
        #if UNITY_ANDROID
        string appId = "YOUR_ADMOB_APP_ID_ANDROID";
        #elif UNITY_IPHONE
          string appId = "YOUR_SECOND_ADMOB_APP_ID_IOS";
        #else
        string appId = "unexpected_platform";
        #endif
        MobileAds.SetiOSAppPauseOnBackground(true);
        MobileAds.Initialize(appId);

        this.rewardBasedVideo = RewardBasedVideoAd.Instance;

        #region RewardBasedVideo callback handlers
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
        #endregion
        RequestRewardBasedVideo();
    }

    #region RewardBasedVideo callback handlers
    private void RequestRewardBasedVideo()
    {
        #if UNITY_ANDROID
            string adUnitId = "YOUR_REWARDED_AD_UNIT_ID_ANDROID";

        #elif UNITY_IPHONE
            string adUnitId = "YOUR_REWARDED_AD_UNIT_ID_IOS";

        #else
            string adUnitId = "unexpected_platform";

        #endif

        this.rewardBasedVideo.LoadAd(CreateAdRequest(), adUnitId);
    }
    private AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder().Build();
    }
    public void ShowRewardBasedVideo()
    {
        if (this.rewardBasedVideo.IsLoaded())
        {
            this.rewardBasedVideo.Show();
        }
        else
        {
            print("Reward based video ad is not ready yet");
        }
    }



    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoLoaded event received");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print(
            "HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
        RequestRewardBasedVideo();
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoStarted event received");
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoClosed event received");
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        print(
            "HandleRewardBasedVideoRewarded event received for "
            + amount.ToString() + " " + type);
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoLeftApplication event received");
    }
    #endregion
    void Update () {
    }
}
