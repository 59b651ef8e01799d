using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game, booted once for the run through the start's scenes, and played with its typed commands.
/// The first commit keeps its load state in statics, so every test goes on from the Home screen.
/// </summary>
public static class Game
{
    public static readonly string bootLog;
    /// <summary>The Loading label as it changed, and the frame the Home screen showed.</summary>
    public static readonly List<string> labels = new List<string>();
    public static readonly int homeFrame;

    static Game()
    {
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        Scenes.Register();
        SceneManager.LoadScene("Loading");
        for (int i = 0; i < 11 * 30; i++)
        {
            Engine.Frame();
            if (Loading.main && labels.LastOrDefault() != Loading.main.loadingTxt.text) labels.Add(Loading.main.loadingTxt.text);
            if (homeFrame == 0 && HomeController.HomeCanvas && HomeController.HomeCanvas.activeSelf) homeFrame = Engine.frame;
        }
        bootLog = log.ToString();
    }

    /// <summary>Runs typed commands and returns what they printed.</summary>
    public static string Play(params string[] commands)
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        foreach (string command in commands) Player.Command(command);
        Assert.DoesNotContain("Exception", output.ToString());
        return output.ToString();
    }

    /// <summary>Back to the Home screen, the pointer off the board, the store unpaid.</summary>
    public static void Home()
    {
        Store.paid = false;
        Application.isPlaying = true;
        Input.mouseHeld = false;
        Input.mousePosition = new Vector3(0, 0);
        Controller.LoadHomeScene();
        Play("wait 0.1");
    }

    /// <summary>Opens a stage of a level from Home, as a player taps through the lists.</summary>
    public static void Open(int level, int stage)
    {
        if (PlayerPrefs.GetInt("lvdmk" + level) < stage) PlayerPrefs.SetInt("lvdmk" + level, stage);
        Home();
        Play("tap Play", "tap Level " + level, "tap " + stage);
        Assert.True(GameController.main);
    }

    public static GameObject Find(string name)
    {
        return Engine.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
    }

    public static string Text(string name)
    {
        return Find(name).GetComponent<Text>().text;
    }

    /// <summary>The object of the board at a point.</summary>
    public static LightenUpObject At(float x, float y)
    {
        return GameController.system.Single(o => Math.Abs(o.transform.localPosition.x - x) < 0.01f && Math.Abs(o.transform.localPosition.y - y) < 0.01f);
    }

    /// <summary>Wires on the span from an object to the right (x) or up.</summary>
    public static int Wires(LightenUpObject from, bool isX)
    {
        Line line = isX ? from.lineXUpper : from.lineYUpper;
        return (line.isFirstConnect ? 1 : 0) + (line.isSecondConnect ? 1 : 0);
    }
}
