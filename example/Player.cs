// Plays typed commands as a phone's screen takes touches, running frames of the engine stand-in.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
    /// <summary>
    /// 1920 / 10f gives 192 pixels per board unit, so a point 1 unit from the centre lands 192
    /// pixels from the middle of the screen.
    /// </summary>
    const float PixelsPerUnit = 1920 / 10f;

    /// <summary>Runs one command and at least one frame after it.</summary>
    public static void Command(string line)
    {
        // Empty entries are dropped, so "drag  0 0" with two spaces still reads 0 and 0 as the
        // first two numbers.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // rest is everything after the first space, trimmed, so "tap Level 1" looks for a button
        // named or reading "Level 1".
        string rest = words.Length > 1 ? line.Substring(line.IndexOf(' ') + 1).Trim() : string.Empty;
        // Each word after the command becomes a number, and a word that does not parse counts as
        // 0; wait, drag and click read their numbers from here.
        float[] at = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0).ToArray();
        switch (words.FirstOrDefault())
        {
            case "wait":
                // Seconds become frames at 30 a second: "wait 1.5" gives Round(45) = 45 frames.
                Frames((int)Math.Round(at[0] * 30));
                break;
            case "tap":
                Tap(rest);
                break;
            case "drag":
                // The pointer goes down at the start, moves in ten even steps and comes up at the
                // end, one frame for each position.
                Point(at[0], at[1]);
                Input.mouseHeld = true;
                Engine.Frame();
                for (int i = 1; i <= 10; i++)
                {
                    // For "drag 0 0 1 2", step 5 puts the pointer at (0.5, 1) and step 10 at (1,
                    // 2).
                    Point(at[0] + (at[2] - at[0]) * i / 10, at[1] + (at[3] - at[1]) * i / 10);
                    Engine.Frame();
                }
                Input.mouseHeld = false;
                Engine.Frame();
                break;
            case "click":
                Point(at[0], at[1]);
                Input.mouseHeld = true;
                Engine.Frame();
                Input.mouseHeld = false;
                Engine.Frame();
                break;
            case "key":
                // Whatever follows "key", the key sent is Escape.
                Input.pressed = KeyCode.Escape;
                Engine.Frame();
                Engine.Frame();
                break;
            case "show":
                Engine.Frame();
                // A frame runs first so the printed tree reflects the command just played; only
                // root objects are listed here, and Show walks down into their children.
                foreach (GameObject go in Engine.objects.Where(o => o.transform.parent == null).ToList()) Console.Write(Show(go, 0));
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    public static void Frames(int count)
    {
        // Stops early once Application.isPlaying turns false, so a wait after a quit does not keep
        // running frames.
        for (int i = 0; i < count && Application.isPlaying; i++) Engine.Frame();
    }

    /// <summary>The pointer goes down for a frame at the screen's top edge, off the board, and comes up; the button named WORD, or reading WORD, is clicked.</summary>
    static void Tap(string word)
    {
        Point(0, 4.9f);
        Input.mouseHeld = true;
        Engine.Frame();
        Input.mouseHeld = false;
        // Active objects are searched in Engine.objects order, and the first interactable match
        // wins; its onClick runs directly, whatever the pointer position.
        Button button = Engine.objects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Button>())
            .FirstOrDefault(b => b && b.interactable && (b.name == word || b.GetComponentInChildren<Text>()?.text == word));
        if (button) button.onClick.Invoke();
        else Console.WriteLine("no button " + word);
        Engine.Frame();
    }

    static void Point(float x, float y)
    {
        // Board units become pixels from the screen's centre: (1, -0.5) gives (width/2 + 192,
        // height/2 - 96).
        Input.mousePosition = new Vector3(x * PixelsPerUnit + Screen.width / 2f, y * PixelsPerUnit + Screen.height / 2f);
    }

    /// <summary>An active object's line, with what it shows, above its children's; nothing where none of them shows anything.</summary>
    static string Show(GameObject go, int depth)
    {
        // An inactive object hides its whole subtree, since its children are never visited.
        if (!go.activeSelf) return string.Empty;
        // Children are built first so that an object which shows nothing still prints its line
        // when a descendant shows something.
        string children = string.Concat(go.transform.children.ToList().Select(child => Show(child.gameObject, depth + 1)));
        string shown = string.Empty;
        if (go.GetComponent<Text>()) shown += " \"" + go.GetComponent<Text>().text + "\"";
        if (go.GetComponent<TextMesh>()) shown += " \"" + go.GetComponent<TextMesh>().text + "\"";
        if (go.GetComponent<Image>()) shown += " [" + go.GetComponent<Image>().sprite?.name + "]";
        SpriteRenderer render = go.GetComponent<SpriteRenderer>();
        if (render)
        {
            Vector3 p = go.transform.position;
            // A sprite at (1.234, -0.5) turned 90 degrees prints as " [bulb_off] at (1.23, -0.5)
            // 90°".
            shown += string.Format(CultureInfo.InvariantCulture, " [{0}] at ({1:0.##}, {2:0.##}) {3:0.#}°", render.sprite?.name, p.x, p.y, go.transform.rotation.eulerAngles.z);
        }
        Button button = go.GetComponent<Button>();
        if (button) shown += button.interactable ? " (button)" : " (button, off)";
        // Each level of depth indents two spaces.
        return shown.Length + children.Length == 0 ? string.Empty : new string(' ', depth * 2) + go.name + ":" + shown + Environment.NewLine + children;
    }
}
