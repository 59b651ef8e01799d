/*
 * Covers the level list and the stage list, with progress read from the PlayerPrefs keys lvdmk1
 * and lvdmk3 set before the lists are built. A stored value n means n - 1 stages done, so 2 shows
 * 1/3 and 4 shows 3/3 on a three-stage level. Scrolling is checked by comparing an item's y before
 * and after a drag.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>Levels and stages.</summary>
public class LevelTests
{
    /// <summary>
    /// Finds the Level component on the object named Level followed by the number; the level must
    /// be on screen.
    /// </summary>
    static Level LevelButton(int number)
    {
        return Game.Find("Level" + number).GetComponent<Level>();
    }

    [Fact]
    public void LevelListShowsProgressAndLocksScrollsAndLeads()
    {
        PlayerPrefs.SetInt("lvdmk1", 2);
        PlayerPrefs.DeleteKey("lvdmk3");
        Game.Home();
        Game.Play("tap Play");
        Assert.Equal("1/3", LevelButton(1).inforTxt.text);
        // Without a saved key, level 3 is locked, with no progress text and no star.
        Assert.Equal(string.Empty, LevelButton(3).inforTxt.text);
        Assert.True(LevelButton(3).imgLock.activeSelf);
        Assert.False(LevelButton(3).imageStar.activeSelf);

        float y = Game.Find("Level1").transform.localPosition.y;
        Game.Play("drag 0 -3 0 -1");
        Assert.NotEqual(y, Game.Find("Level1").transform.localPosition.y);

        Game.Play("tap Level 1");
        Assert.True(Game.Find("StageController"));
        // Two escapes go from the stage list back through the level list to home; Back on the
        // level list also reaches home.
        Game.Play("key escape", "key escape");
        Assert.True(HomeController.HomeCanvas.activeSelf);
        Game.Play("tap Play", "tap Back");
        Assert.True(HomeController.HomeCanvas.activeSelf);
    }

    [Fact]
    public void LockedLevelThreeOffersItsPurchaseAndUnlocksWhenItLands()
    {
        PlayerPrefs.DeleteKey("lvdmk3");
        Game.Home();
        // Level 3 asks the store for its unlock product and stays locked when unpaid, while Level
        // 4's product never shows in the log; the list stays open.
        string unpaid = Game.Play("tap Play", "tap Level 4", "tap Level 3", "wait 2");
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'com.dalsavo.lightpuzzle.unlock1'", unpaid);
        Assert.DoesNotContain("unlock2", unpaid);
        Assert.True(LevelButton(3).imgLock.activeSelf);
        Assert.True(Game.Find("Level1"));

        // Once the store answers paid, the same tap unlocks level 3 at 0/3 with its star showing.
        Store.paid = true;
        Game.Play("tap Level 3", "wait 2");
        Assert.Equal("0/3", LevelButton(3).inforTxt.text);
        Assert.False(LevelButton(3).imgLock.activeSelf);
        Assert.True(LevelButton(3).imageStar.activeSelf);
    }

    [Fact]
    public void StageListShowsOpenLockedAndCurrentStagesScrollsAndLeads()
    {
        PlayerPrefs.SetInt("lvdmk1", 2);
        Game.Home();
        Game.Play("tap Play", "tap Level 1");
        Assert.Equal("Level 1", Game.Text("NameLevel"));
        Assert.Equal("1/3", Game.Text("NumberStage"));
        Transform list = Game.Find("StageController").transform;
        // With progress 2, stage 1 is done, stage 2 is current and stage 3 is locked and has no
        // Button.
        Assert.Equal(new[] { "stage_open", "stage_current", "stage_lock" }, list.children.Select(t => t.GetComponent<Image>().sprite.name));
        Assert.Equal(new[] { true, true, false }, list.children.Select(t => (bool)t.GetComponent<Button>()));

        float y = list.children[0].localPosition.y;
        Game.Play("drag 0 -3 0 -1");
        Assert.NotEqual(y, list.children[0].localPosition.y);

        // Tapping the current stage opens the game on it.
        Game.Play("tap 2");
        Assert.Equal(2, Stage.value);
        Assert.True(GameController.main);
        Game.Play("key escape", "tap Back");
        Assert.True(Game.Find("Level1"));
    }

    [Fact]
    public void StageListOpensEveryStageAndMarksNoneOnceTheLevelIsDone()
    {
        PlayerPrefs.SetInt("lvdmk1", 4);
        Game.Home();
        Game.Play("tap Play", "tap Level 1");
        // A value of 4 means all three stages are done, so every stage is open and none is marked
        // current.
        Assert.Equal("3/3", Game.Text("NumberStage"));
        Assert.All(Game.Find("StageController").transform.children, t => Assert.Equal("stage_open", t.GetComponent<Image>().sprite.name));
    }
}
