/*
 * Checks the boot sequence and the home screen: the cycling loading label, the interstitial shown
 * before home opens, and the home buttons for play, sound, share, rate, shop, quit and the
 * promotion image. Sounds, ads, intents and opened pages are read from the log Game.Play returns.
 * Each test calls Game.Home first, so it starts on the home screen whatever the previous test
 * left.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Start and Home.</summary>
public class HomeTests
{
    [Fact]
    public void LoadingCyclesItsLabelThenOpensHomeThroughTheInterstitial()
    {
        // The label gains a dot at each step and wraps back to one dot after three.
        Assert.Equal(new[] { "Loading.", "Loading..", "Loading...", "Loading." }, Game.labels.Take(4));
        Assert.Contains("Ad: interstitial", Game.bootLog);
        // CheckExtra's 10 seconds, then the ad closes on the next frame.
        Assert.InRange(Game.homeFrame, 300, 305);
        // The loading object is gone once home is open.
        Assert.False(Loading.main);
    }

    [Fact]
    public void PlayOpensTheLevelList()
    {
        Game.Home();
        Assert.Contains("Sound: button", Game.Play("tap Play"));
        Assert.True(Game.Find("Level1"));
    }

    [Fact]
    public void SoundSwitchesOffAndOnAndIsKeptAcrossScreens()
    {
        Game.Home();
        // Switching sound off plays no button sound and sets volume to 0; the setting survives
        // leaving home and coming back.
        Assert.DoesNotContain("Sound:", Game.Play("tap Sound"));
        Assert.Equal(0, AudioListener.volume);
        Game.Play("tap Play");
        Game.Home();
        Assert.Equal("sound_off", Game.Find("Sound").GetComponent<Image>().sprite.name);
        Assert.Equal(0, AudioListener.volume);
        Assert.Contains("Sound: button", Game.Play("tap Sound"));
        Assert.Equal("sound_on", Game.Find("Sound").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void ShareOpensTheShareSheetWithTheGamesText()
    {
        Game.Home();
        // The share intent is plain text whose body starts with the store page address.
        Assert.Contains("Activity: Share Via | ACTION_SEND text/plain | EXTRA_SUBJECT=GodLine | EXTRA_TEXT=https://play.google.com/store/apps/details?id=", Game.Play("tap Share"));
    }

    [Fact]
    public void RateSendsThreeStarsToFeedbackAndFourToTheStoreAndEscapeClosesIt()
    {
        Game.Home();
        // The rate button stays disabled until a star is picked.
        Game.Play("tap Rate");
        Assert.False(Game.Find("RateButton").GetComponent<Button>().interactable);
        Game.Play("tap Star3");
        Assert.Equal("3 Star", Game.Text("StarText"));
        // Three stars sends a feedback mail and opens no store page; four stars opens the store
        // page; either way the popup closes.
        string feedback = Game.Play("tap RateButton");
        Assert.Contains("| ACTION_SEND message/rfc822 | EXTRA_SUBJECT=Feedback to Lighten Up Star | EXTRA_TEXT= | EXTRA_EMAIL=feedback@studio.example", feedback);
        Assert.DoesNotContain("OpenURL", feedback);
        Assert.False(Game.Find("Rate(Clone)"));

        Game.Play("tap Rate", "tap Star4");
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", Game.Play("tap RateButton"));
        Assert.False(Game.Find("Rate(Clone)"));

        // Escape closes the rate popup without quitting.
        Game.Play("tap Rate", "key escape");
        Assert.False(Controller.main.popupRate);
        Assert.True(Application.isPlaying);
    }

    [Fact]
    public void EscapeOnHomeClosesTheShopFirstThenQuits()
    {
        Game.Home();
        // Escape closes the shop first; only a second escape quits, and Home is called again so
        // later tests find the game running.
        Game.Play("tap Shop", "key escape");
        Assert.False(Controller.main.canvasShop);
        Assert.True(Application.isPlaying);
        Game.Play("key escape");
        Assert.False(Application.isPlaying);
        Game.Home();
    }

    [Fact]
    public void PromotionShowsTheImagesInTurnAndOpensTheShownOnesPage()
    {
        string[] shown = new string[3];
        // Three visits to home are enough to see both promotion images, since they are shown in
        // turn.
        for (int i = 0; i < 3; i++)
        {
            Game.Home();
            shown[i] = Game.Find("MoreGames").GetComponent<Image>().sprite.name;
        }
        Assert.Equal(new[] { "com.example.game1", "com.example.game2" }, shown.Distinct().OrderBy(s => s));
        // The tap opens the page of the image currently shown, the one from the third visit.
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=" + shown[2], Game.Play("tap MoreGames"));
    }
}
