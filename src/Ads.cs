using System;
using UnityEngine;
using UnityEngine.SceneManagement; // Required to use Scene management

using GoogleMobileAds.Api;
using UnityEngine.Advertisements;
using System.Collections;

public class Ads : MonoBehaviour {
    private BannerView bannerView;
	private InterstitialAd interstitial;
    private NativeExpressAdView nativeExpressAdView;
    private RewardBasedVideoAd rewardBasedVideo;

    //bool
    private bool ableAds;
    private bool justOneRewarded;

	public static Ads main;
	public static bool rewarvideoIsReady;
    private static string outputMessage = string.Empty;
	public static string OutputMessage {
		set { outputMessage = value; }
	}
	private string gameID = "YOUR_UNITY_ADS_GAME_ID"; 
    public enum ActionAfterCloseInterstitial
    {
        none,
        OpenHome,
        OpenStage
    }
    public static ActionAfterCloseInterstitial actionAfterCloseIntertitial;
	// Use this for initialization
	public void Start() {
		if(main) {
			if(main!=this) {
				Destroy(this);
				return;
			}
		} else {
			main = this;
		}
        #if UNITY_ANDROID
        string appId = "YOUR_ADMOB_APP_ID_ANDROID";

        #elif UNITY_IPHONE
        string appId = "YOUR_ADMOB_APP_ID_IOS";

        #else
        string appId = "unexpected_platform";

        #endif

        // Initialize the Google Mobile Ads SDK.
        MobileAds.SetiOSAppPauseOnBackground(true);
        MobileAds.Initialize(appId);

        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
        RequestRewardBasedVideo();

        Controller.CheckCurrentLoad(true);
    }

    #region RewardBasedVideo callback handlers

    

    private void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoLoaded");
    }

    private void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print(
            "HandleRewardBasedVideoFailedToLoad");
            RequestRewardBasedVideo();
    }

    private void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoOpened");
    }

    private void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoStarted");
    }

    private void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoClosed");
        RequestRewardBasedVideo();
    }

    private void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        print("HandleRewardBasedVideoRewarded");
        PlayerPrefs.SetInt("Hint", PlayerPrefs.GetInt("Hint")+1);
        if(GameController.main)
            GameController.main.UpdateHint();
        if (Controller.main.canvasShop)
        {
            Controller.main.canvasShop.GetComponent<Shop>().UpdateHintInfo();
        }
    }

    private void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
    }

    #endregion
    private AdRequest CreateAdRequest() {
		return new AdRequest.Builder()
			.AddKeyword("game")
		.SetGender(Gender.Male)
		.SetBirthday(new DateTime(1985, 1, 1))
		.TagForChildDirectedTreatment(false)
		.AddExtra("color_bg", "9B30FF")
		.Build();
	}	

	public void RequestBanner() {
        #if UNITY_ANDROID
        string adUnitIdBanner = "YOUR_BANNER_AD_UNIT_ID_ANDROID";
        
        #elif UNITY_IPHONE
            string adUnitIdBanner = "YOUR_BANNER_AD_UNIT_ID_IOS";
        
        #else
        string adUnitIdBanner = "unexpected_platform";
        #endif

		if(bannerView != null)
			bannerView.Destroy();

        if (ableAds)
        {
            // Create a 320x50 banner at the bottom of the screen.
            bannerView = new BannerView(adUnitIdBanner, AdSize.Banner, AdPosition.Bottom);

            // Load a banner ad.
            bannerView.LoadAd(CreateAdRequest());
        }
	}

	public void RequestInterstitial() {
        #if UNITY_ANDROID
            string adUnitIdInit = "YOUR_INTERSTITIAL_AD_UNIT_ID_ANDROID";
        
        #elif UNITY_IPHONE
            string adUnitIdInit = "YOUR_INTERSTITIAL_AD_UNIT_ID_IOS";
        
        #else
        string adUnitIdInit = "unexpected_platform";

        #endif

        if (interstitial!=null)
			interstitial.Destroy();

        if (ableAds)
        {
            // Initialize an InterstitialAd.
            interstitial = new InterstitialAd(adUnitIdInit);
            // Load an interstitial ad.
            interstitial.LoadAd(CreateAdRequest());

            // Called when an ad request has successfully loaded.

            interstitial.OnAdLoaded += HandleInterstitialLoaded;

            interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;

            // Called when an ad is shown.

            interstitial.OnAdOpening += HandleInterstitialOpened;

            // Called when the ad is closed.

            interstitial.OnAdClosed += HandleInterstitialClosed;

            // Called when the ad click caused the user to leave the application.

            interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;
        }

    }
    public void RequestNativeExpressAdView()
    {
        if (ableAds)
        {
            #if UNITY_ANDROID
                string adUnitId = "YOUR_TEST_NATIVE_AD_UNIT_ID";
                adUnitId = "YOUR_NATIVE_AD_UNIT_ID_ANDROID";
            
            #elif UNITY_IPHONE

                string adUnitId = "YOUR_NATIVE_AD_UNIT_ID_IOS";
        
            #else
            string adUnitId = "unexpected_platform";
        
            #endif


            if (nativeExpressAdView != null)
                nativeExpressAdView.Destroy();
            nativeExpressAdView = new NativeExpressAdView(adUnitId, new AdSize(320, 240), AdPosition.Center);
            nativeExpressAdView.LoadAd(CreateAdRequest());
            nativeExpressAdView.Hide();
        }
    }
    public void RequestRewardBasedVideo()
    {
        #if UNITY_ANDROID
        string adUnitId = "YOUR_ALT_REWARDED_AD_UNIT_ID";
        adUnitId = "YOUR_REWARDED_AD_UNIT_ID_ANDROID";
            
        #elif UNITY_IPHONE

            string adUnitId = "YOUR_REWARDED_AD_UNIT_ID_IOS";
        
        #else
        string adUnitId = "unexpected_platform";
        
        #endif

        rewardBasedVideo.LoadAd(CreateAdRequest(), adUnitId);
    }
    #region Interstitial callback handlers

    private void HandleInterstitialLoaded(object sender, EventArgs args) {
		Controller.CheckCurrentLoad(false);
    }

    private void HandleInterstitialFailedToLoad(object sender,
        AdFailedToLoadEventArgs args) {
			RequestInterstitial();
    }

    private void HandleInterstitialOpened(object sender, EventArgs args) {
    }

    private void HandleInterstitialClosed(object sender, EventArgs args)
    {
        RequestInterstitial();
        switch (actionAfterCloseIntertitial)
        {
            case ActionAfterCloseInterstitial.OpenHome:
                Controller.main.OnIterstitialClose();
                break;
            case ActionAfterCloseInterstitial.OpenStage:
                if (Stage.value > Stage.total)
                    Controller.LoadLevelScene();
                else
                    Controller.LoadGamePlayScene();
                break;
            default:
                break;
        }
        actionAfterCloseIntertitial = ActionAfterCloseInterstitial.none;
    }

    private void HandleInterstitialLeftApplication(object sender,
        EventArgs args) {
    }

    #endregion
    public void ShowInterstitial() {
		if(ableAds) {
	        if (interstitial.IsLoaded())
	        {
	            interstitial.Show();
	        }
	        else
	        {
	            print("Interstitial is not ready yet");
	        }
        } else {
			if (interstitial!=null)
				interstitial.Destroy();
		}
    }
    public void ShowRewardBasedVideo()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewarvideoIsReady = false;
            rewardBasedVideo.Show();
        }
        else
        {
            print("Reward based video ad is not ready yet");
        }
    }

    public void ShowBanner()
    {
        bannerView.Show();
    }

    public void ShowNativeExpressAdView()
    {
        nativeExpressAdView.Show();
    }
    public void HideNativeExpressAdView()
    {
        if(nativeExpressAdView!=null)
            nativeExpressAdView.Hide();
    }
    public void DestroyNativeExpressAdView()
    {
        if(nativeExpressAdView!=null)
            nativeExpressAdView.Destroy();
    }
    public bool IsRewardVieoReady() {
        return rewardBasedVideo.IsLoaded();
    }

    public bool IsInterstitialIsReady() {
		if(ableAds) {
	        if(interstitial==null) {
				RequestInterstitial();
				return false;
	        } else {
	        	return interstitial.IsLoaded();
			}
		}
		if (interstitial!=null)
			interstitial.Destroy();
		return false;
    }

	public bool IsUnityAdsIsReady(string zone = "") {
		return Advertisement.IsReady(zone);
	}

    void Awake()
    {
        Advertisement.Initialize(gameID, false);
    }

    public void ShowAd(string zone = "")
    {
        if (string.Equals(zone, string.Empty))
        {
            zone = null;
        }

        ShowOptions options = new ShowOptions();

        options.resultCallback = AdCallbackhandler;

        if (Advertisement.IsReady(zone)){
            Advertisement.Show(zone, options);
            justOneRewarded = true;
        }

        Advertisement.debugMode = false;
    }

    void AdCallbackhandler(ShowResult result) {
        if (justOneRewarded)
        {
            justOneRewarded = false;
            switch (result)
            {
                case ShowResult.Finished:
                    PlayerPrefs.SetInt("Hint", PlayerPrefs.GetInt("Hint") + 1);
                    if (GameController.main)
                        GameController.main.UpdateHint();
                    if (Controller.main.canvasShop)
                    {
                        Controller.main.canvasShop.GetComponent<Shop>().UpdateHintInfo();
                    }

                    break;
                case ShowResult.Skipped:
                    Debug.Log("You had lost your rewarded");
                    break;
                case ShowResult.Failed:
                    RequestRewardBasedVideo();
                    break;
                default:
                    break;
            }
        }
    }

    IEnumerator ReShowBanner()
    {
        while (this && ableAds)
        {
            yield return new WaitForSeconds(5);
            if (bannerView != null)
                bannerView.Show();
            else
                RequestBanner();
        }
        if (bannerView != null)
            bannerView.Destroy();
        if (interstitial != null)
            interstitial.Destroy();
    }
    IEnumerator ChangeBanner()
    {
        yield return new WaitForSeconds(3);
        while(bannerView==null && ableAds)
        {
            RequestBanner();
            yield return new WaitForSeconds(10);
        }
    }
    public void StartAds()
    {
        ableAds = true;
        StartCoroutine(ReShowBanner());
        StartCoroutine(ChangeBanner());
        RequestBanner();
        RequestInterstitial();
    }
    public void StopAds()
    {
        ableAds = false;
        if (bannerView != null)
            bannerView.Destroy();
        bannerView = null;
        if (interstitial != null)
            interstitial.Destroy();
        interstitial = null;
            
    }
}
