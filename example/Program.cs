// The start: builds the scenes, loads "Loading" and plays commands typed one a line.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("Loading");
        Engine.Frame();
        string line;
        while (Application.isPlaying && (line = Console.ReadLine()) != null)
        {
            if (Console.IsInputRedirected) Console.WriteLine("> " + line);
            if (line.Trim().Length > 0) Player.Command(line.Trim());
        }
        if (!Application.isPlaying) Console.WriteLine("Quit");
    }
}
