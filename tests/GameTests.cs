/*
 * Drives the puzzle screen with Game.Open, which loads a level and stage, and Game.Play, which
 * feeds scripted drags, clicks, taps, key presses and waits and returns a text log that the tests
 * search for sound lines. Each test builds a board first, then checks wiring through Game.Wires
 * and Game.At, bulb counts and sprites on LightenUpObject, and static state on GameController. A
 * bulb's count falls by one for each wire end attached and rises again when a wire goes, so the
 * count also shows how many wires touch it. Tests that depend on hints or saved progress set
 * PlayerPrefs before opening the stage.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The game: wires, light, undo, hint and progress.
/// Level 1 stage 1 is B-2 over ..| over ..1 on cells of 5/3; level 1 stage 3 and level 2 stage 1
/// have cells of 1 (src/Resources/Levels).
/// </summary>
public class GameTests
{
    /// <summary>
    /// One cell on level 1 stage 1, so At(C, C) is the top-right bulb; the drag strings below spell
    /// the same offsets rounded to 1.67.
    /// </summary>
    const float C = 5f / 3;
    /// <summary>
    /// Drags along the top row from the battery at (-C, C) to the 2 bulb at (C, C).
    /// </summary>
    const string BatteryToTwo = "drag -1.67 1.67 1.67 1.67";
    /// <summary>
    /// Drags down the right column from the 2 bulb at (C, C) to the 1 bulb at (C, -C).
    /// </summary>
    const string TwoToOne = "drag 1.67 1.67 1.67 -1.67";

    [Fact]
    public void BoardShowsTheStagesBulbsWithTheirCountsAndBatteriesJoinedToTheirNearestNeighbours()
    {
        Game.Open(2, 1);
        // Entries come in the order system holds them, which here runs along each row from y = -2
        // up to y = 2; the six non-battery entries must match totalBulb below.
        Assert.Equal(new[] { "-2,-2:2", "0,-2:3", "2,-2:B", "-2,0:1", "2,0:1", "-2,2:B", "0,2:3", "2,2:1" },
            GameController.system.Select(o => o.transform.localPosition.x + "," + o.transform.localPosition.y + ":" + (o.isBattery ? "B" : o.number.ToString())));
        Assert.Equal(6, LightenUpObject.totalBulb);
        Assert.All(GameController.system.Where(o => !o.isBattery), o => Assert.Equal(o.number.ToString(), o.text.text));
        Assert.All(GameController.system.Where(o => !o.isBattery), o => Assert.Equal("bulb_off", o.render.sprite.name));
        // Neighbours join along rows and columns: (0,-2) skips the empty centre (0,0) and links
        // straight to (0,2).
        Assert.Same(Game.At(0, 2), Game.At(0, -2).lineYUpper.connectToObject);
        Assert.Same(Game.At(0, -2), Game.At(0, 2).lineYLower.connectToObject);
        Assert.Same(Game.At(2, 0), Game.At(-2, 0).lineXUpper.connectToObject);
        // The rightmost object in a row has nothing further right, so its lineXUpper is absent.
        Assert.False(Game.At(2, 2).lineXUpper);
    }

    [Fact]
    public void DraggedWiresGoSingleThenDoubleAndRefuseAThirdACrossingAndAMetBulb()
    {
        Game.Open(2, 1);
        LightenUpObject top = Game.At(0, 2), bottom = Game.At(0, -2);
        // One wire lowers both ends' counts from 3 to 2 and spawns a single-wire object.
        Assert.Contains("Sound: connect", Game.Play("drag 0 2 0 -2"));
        Assert.Equal(1, Game.Wires(bottom, false));
        Assert.Equal(new[] { 2, 2 }, new int[] { top.number, bottom.number });
        Assert.True(Game.Find("Wire(Clone)"));

        // The same pair dragged the other way becomes a double wire that replaces the single one;
        // both counts drop to 1.
        Game.Play("drag 0 -2 0 2");
        Assert.Equal(2, Game.Wires(bottom, false));
        Assert.Equal(new[] { 1, 1 }, new int[] { top.number, bottom.number });
        Assert.True(Game.Find("DoubleWire(Clone)"));
        Assert.False(Game.Find("Wire(Clone)"));

        // A third wire is refused silently: no sound, and the wire count and numbers stay as they
        // were.
        Assert.DoesNotContain("Sound:", Game.Play("drag 0 2 0 -2"));
        Assert.Equal(2, Game.Wires(bottom, false));
        Assert.Equal(1, top.number);

        // The horizontal from (-2,0) to (2,0) would cross the vertical double wire through the
        // centre, so nothing is added.
        Assert.DoesNotContain("Sound:", Game.Play("drag -2 0 2 0"));
        Assert.Equal(0, Game.Wires(Game.At(-2, 0), true));
        Assert.Equal(1, Game.At(-2, 0).number);

        // The wire to (2,2) takes top from 1 to 0, so the battery's later wire to top is refused:
        // a bulb whose count is met takes no more.
        Game.Play("drag 0 2 2 2", "drag -2 2 0 2");
        Assert.Equal(0, top.number);
        Assert.Equal(0, Game.Wires(Game.At(-2, 2), true));

        // Bottom still has a count of 1 after the double wire, so the second drag fits and gives
        // it one horizontal wire.
        Game.Play("drag 2 -2 2 0", "drag 2 -2 0 -2");
        Assert.Equal(1, Game.Wires(Game.At(2, -2), false));
        Assert.Equal(1, Game.Wires(bottom, true));
    }

    [Fact]
    public void TappingAWireTakesOneAway()
    {
        Game.Open(2, 1);
        LightenUpObject top = Game.At(0, 2), bottom = Game.At(0, -2);
        // A double wire is built first, so the first click on the wire downgrades it instead of
        // removing it.
        Game.Play("drag 0 2 0 -2", "drag 0 2 0 -2");
        Assert.Contains("Sound: disconnect", Game.Play("click 0 1"));
        Assert.Equal(1, Game.Wires(bottom, false));
        Assert.Equal(new[] { 2, 2 }, new int[] { top.number, bottom.number });
        Assert.True(Game.Find("Wire(Clone)"));
        Game.Play("click 0 1");
        Assert.Equal(0, Game.Wires(bottom, false));
        Assert.Equal(new[] { 3, 3 }, new int[] { top.number, bottom.number });
        Assert.False(Game.Find("Wire(Clone)"));
        Assert.False(Game.Find("DoubleWire(Clone)"));
        // With no wire left, a direct Diconnect call returns false and the counts stay at their
        // starting 3.
        Assert.False(bottom.Diconnect(false, true, true));
        Assert.Equal(new[] { 3, 3 }, new int[] { top.number, bottom.number });
    }

    [Fact]
    public void ABulbLightsOnlyWhenItsCountIsMetAndAWiredNeighbourIsLitAndAllLitWins()
    {
        Game.Open(1, 1);
        LightenUpObject two = Game.At(C, C), one = Game.At(C, -C);
        // Meeting a count is not enough: the 1 bulb reaches 0 but stays off and keeps its text
        // until a lit neighbour reaches it.
        Game.Play(TwoToOne);
        Assert.Equal(0, one.number);
        Assert.Equal("bulb_off", one.render.sprite.name);
        Assert.Equal("0", one.text.text);
        Assert.False(GameController.isFinished);

        // The battery lights the 2 bulb, which lights the 1 bulb through the wire already there;
        // with every bulb lit the stage is won, and a lit bulb's text is cleared.
        Assert.Contains("Sound: win", Game.Play(BatteryToTwo));
        Assert.Equal(new[] { "bulb_on", "bulb_on" }, new[] { two.render.sprite.name, one.render.sprite.name });
        Assert.Equal(string.Empty, one.text.text);
        Assert.True(GameController.isFinished);
    }

    [Fact]
    public void UndoReversesConnectsAndDisconnectsInOrder()
    {
        Game.Open(1, 3);
        LightenUpObject battery = Game.At(0, 1);
        // Two drags make a double battery wire and the click removes one; undo then steps back
        // through these in reverse, the disconnect first.
        Game.Play("drag 0 1 2 1", "drag 0 1 2 1", "click 1 1");
        Assert.Equal(1, Game.Wires(battery, true));
        Assert.Contains("Sound: connect", Game.Play("tap Undo"));
        Assert.Equal(2, Game.Wires(battery, true));
        Assert.Contains("Sound: disconnect", Game.Play("tap Undo"));
        Assert.Equal(1, Game.Wires(battery, true));
        Game.Play("tap Undo");
        Assert.Equal(0, Game.Wires(battery, true));
        Assert.Equal(2, Game.At(2, 1).number);
        // With the history empty, another undo changes nothing and plays no sound.
        Assert.DoesNotContain("Sound:", Game.Play("tap Undo"));
    }

    [Fact]
    public void HintTakesAWrongWireAwayThenAddsAMissingOneAndWithNoneLeftInvitesToTheShop()
    {
        // Two hints: the first spends one removing the surplus second battery wire, the second
        // adds the missing wire that completes the stage.
        PlayerPrefs.SetInt("Hint", 2);
        Game.Open(1, 1);
        LightenUpObject battery = Game.At(-C, C), one = Game.At(C, -C);
        Game.Play(BatteryToTwo, BatteryToTwo);
        Game.Play("tap Hint");
        Assert.Equal(1, Game.Wires(battery, true));
        Assert.Equal(0, Game.Wires(one, false));
        Assert.Equal("1", Game.Text("HintCount"));
        Assert.Contains("Sound: win", Game.Play("tap Hint"));
        Assert.Equal(1, Game.Wires(one, false));
        Assert.Equal(0, PlayerPrefs.GetInt("Hint"));

        // With the hint count now 0, a hint on a new stage adds no wire and opens the invite
        // popup; GoShop then swaps it for the shop.
        Game.Open(1, 2);
        Game.Play("tap Hint", "wait 1");
        Assert.True(Game.Find("PopupInvite"));
        Assert.Equal(0, GameController.system.Sum(o => o.lineXUpper ? Game.Wires(o, true) : 0));
        Game.Play("tap GoShop", "wait 1");
        Assert.True(Controller.main.canvasShop);
        Assert.False(Game.Find("PopupInvite"));
    }

    [Fact]
    public void WinSavesProgressOnceAndLeadsToTheNextStageOrAfterTheLastToTheLevelList()
    {
        // A stored 1 means no stage of level 1 is done; winning stage 1 raises it to 2.
        PlayerPrefs.SetInt("lvdmk1", 1);
        Game.Open(1, 1);
        Assert.Contains("Sound: win", Game.Play(TwoToOne, BatteryToTwo));
        Assert.Equal(2, PlayerPrefs.GetInt("lvdmk1"));
        Assert.True(Game.Find("PopupWin"));
        Game.Play("tap Next", "wait 1");
        Assert.Equal(2, Stage.value);
        Assert.Equal(1, Game.At(-C, -C).number);

        // Winning an earlier stage again leaves a higher stored value at 4.
        PlayerPrefs.SetInt("lvdmk1", 4);
        Game.Open(1, 1);
        Game.Play(TwoToOne, BatteryToTwo);
        Assert.Equal(4, PlayerPrefs.GetInt("lvdmk1"));

        Game.Open(1, 3);
        // Stage 3 is the last of level 1, so Next after its win goes to the level list.
        Game.Play("drag 0 1 -2 1", "drag 0 1 2 1", "drag 2 1 2 -1", "tap Next", "wait 1");
        Assert.True(Game.Find("Level1"));
    }

    [Fact]
    public void BackAndEscapeGoToTheStageListButEscapeClosesTheInviteOrTheShopFirst()
    {
        Game.Open(1, 1);
        Game.Play("tap Back");
        Assert.True(Game.Find("StageController"));
        // Escape from a freshly opened stage also lands on the stage list.
        Game.Play("tap 1", "key escape");
        Assert.True(Game.Find("StageController"));

        PlayerPrefs.SetInt("Hint", 0);
        // With no hints the invite opens; the first escape closes only that popup and leaves the
        // game open.
        Game.Play("tap 1", "tap Hint", "wait 1", "key escape", "wait 1");
        Assert.False(Game.Find("PopupInvite"));
        Assert.True(GameController.main);
        Game.Play("tap Hint", "wait 1", "tap GoShop", "wait 1", "key escape");
        Assert.False(Controller.main.canvasShop);
        Assert.True(GameController.main);
    }

    [Fact]
    public void TheObjectUnderTheFingerGrowsAndABatterysRingTurnsThenBothSettle()
    {
        Game.Open(1, 1);
        LightenUpObject two = Game.At(C, C), battery = Game.At(-C, C);
        // A drag that starts and ends on one point presses that bulb: it grows past scaleBulb and
        // settles back within a second.
        Game.Play("drag 1.67 1.67 1.67 1.67");
        Assert.True(two.transform.localScale.x > LightenUpObject.scaleBulb);
        Game.Play("wait 1");
        Assert.Equal(LightenUpObject.scaleBulb, two.transform.localScale.x);

        // The battery's first child is the ring that turns while the battery is pressed.
        Transform ring = battery.transform.children[0];
        Assert.Equal(0, ring.rotation.eulerAngles.z);
        Game.Play("drag -1.67 1.67 -1.67 1.67");
        Assert.NotEqual(0, ring.rotation.eulerAngles.z);
        Assert.True(battery.transform.localScale.x > LightenUpObject.scaleBattery);
        // After eight seconds the scale has returned and the ring is at rest: one more second
        // leaves its angle unchanged.
        Game.Play("wait 8");
        Assert.Equal(LightenUpObject.scaleBattery, battery.transform.localScale.x);
        float still = ring.rotation.eulerAngles.z;
        Game.Play("wait 1");
        Assert.Equal(still, ring.rotation.eulerAngles.z);
    }

    [Fact]
    public void SoundsPlayForButtonsWiresAndTheWin()
    {
        Game.Open(1, 1);
        // The click at (0, 1.67) lands on the battery-to-2 wire and removes it, so that wire is
        // laid twice; the win sound comes right after the connect that completes the stage.
        string played = Game.Play(BatteryToTwo, "click 0 1.67", BatteryToTwo, TwoToOne, "tap Back");
        Assert.Equal(new[] { "Sound: connect", "Sound: disconnect", "Sound: connect", "Sound: connect", "Sound: win", "Sound: button" },
            played.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("Sound:")));
    }
}
