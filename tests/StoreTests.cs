/*
 * Exercises the shop, ads and purchases through the same scripted input, with Store.paid switching
 * the store's answer to a purchase from failure to success. Hints are kept in the PlayerPrefs key
 * Hint and shown in NumberHint; buying remove-ads sets the RemoveAds key, after which no
 * interstitial is ready. Each test opens home or a stage first and reads the results from the
 * returned log.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>Shop, ads and purchases. The store answers unpaid unless a test sets Store.paid.</summary>
public class StoreTests
{
    [Fact]
    public void ShopShowsHintsGivesAFreeHintForAVideoGrantsNothingUnpaidScrollsAndCloses()
    {
        PlayerPrefs.SetInt("Hint", 5);
        Game.Home();
        Game.Play("tap Shop", "wait 1");
        Assert.Equal("5", Game.Text("NumberHint"));
        Assert.Equal("Free Hint", Game.Text("InfoFree"));

        // Unpaid purchases log a failure, play no prize sound and change neither the hint count
        // nor RemoveAds.
        string unpaid = Game.Play("tap Buy12", "tap RemoveAds", "wait 1");
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'com.dalsavo.lightpuzzle.pack1', PurchaseFailureReason: PaymentDeclined", unpaid);
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'com.dalsavo.lightpuzzle.removeads'", unpaid);
        Assert.DoesNotContain("Sound: prize", unpaid);
        Assert.Equal(5, PlayerPrefs.GetInt("Hint"));
        Assert.False(PlayerPrefs.HasKey("RemoveAds"));

        // The free hint comes from a video ad and is added at once, 5 to 6.
        Assert.Contains("Ad: video", Game.Play("tap FreeHint"));
        Assert.Equal(6, PlayerPrefs.GetInt("Hint"));
        Assert.Equal("6", Game.Text("NumberHint"));

        float y = Game.Find("Buy200").transform.localPosition.y;
        Game.Play("drag 0 -3 0 -1");
        Assert.NotEqual(y, Game.Find("Buy200").transform.localPosition.y);

        Game.Play("tap Close");
        Assert.False(Controller.main.canvasShop);
        Game.Play("tap Shop", "key escape");
        Assert.False(Controller.main.canvasShop);
        Assert.True(HomeController.HomeCanvas.activeSelf);
    }

    /// <summary>
    /// Each pack adds exactly its size to whatever hint count is stored, and the shop label
    /// follows.
    /// </summary>
    [Theory]
    [InlineData("Buy12", 12)]
    [InlineData("Buy30", 30)]
    [InlineData("Buy50", 50)]
    [InlineData("Buy200", 200)]
    public void PaidHintPacksGrantTheirHintsWithThePrizeSound(string button, int hints)
    {
        Game.Home();
        Game.Play("tap Shop");
        // Set after the shop opens and before the tap that buys.
        Store.paid = true;
        int before = PlayerPrefs.GetInt("Hint");
        Assert.Contains("Sound: prize", Game.Play("tap " + button));
        Assert.Equal(before + hints, PlayerPrefs.GetInt("Hint"));
        Assert.Equal((before + hints).ToString(), Game.Text("NumberHint"));
    }

    [Fact]
    public void AnInterstitialComesBetweenStagesUntilRemoveAdsIsBought()
    {
        Game.Open(1, 1);
        // Forces an interstitial to be due; it plays between the win and the next stage and clears
        // the flag.
        GameController.showInter = true;
        string shown = Game.Play("drag 1.67 1.67 1.67 -1.67", "drag -1.67 1.67 1.67 1.67", "tap Next", "wait 1");
        Assert.Contains("Ad: interstitial", shown);
        Assert.False(GameController.showInter);
        Assert.Equal(2, Stage.value);
        Assert.True(GameController.main);

        Game.Home();
        Game.Play("tap Shop");
        Store.paid = true;
        Game.Play("tap RemoveAds");
        Assert.True(PlayerPrefs.HasKey("RemoveAds"));
        Assert.False(Ads.main.IsInterstitialIsReady());

        // After RemoveAds the same forced flag brings no ad, and Next still moves to stage 2.
        Game.Open(1, 1);
        GameController.showInter = true;
        Assert.DoesNotContain("Ad:", Game.Play("drag 1.67 1.67 1.67 -1.67", "drag -1.67 1.67 1.67 1.67", "tap Next", "wait 1"));
        Assert.Equal(2, Stage.value);
    }

    [Fact]
    public void RewardedAdMobVideoAddsAHint()
    {
        Game.Home();
        Game.Play("tap Shop");
        int before = PlayerPrefs.GetInt("Hint");
        // A rewarded video adds exactly one hint.
        Assert.Contains("HandleRewardBasedVideoRewarded", Game.Play("tap RewardedVideo"));
        Assert.Equal(before + 1, PlayerPrefs.GetInt("Hint"));
        Assert.Equal((before + 1).ToString(), Game.Text("NumberHint"));
    }

    [Fact]
    public void RestorePurchasesIsNotSupportedOnAndroid()
    {
        Game.Home();
        // Restore is refused on Android.
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = Android", Game.Play("tap Shop", "tap Restore"));
    }
}
