using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Runs one stage of the GamePlay scene: builds the board from the stage's picture, and answers the
/// Back, Undo, Hint and Next buttons.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController main;
    public static List<LightenUpObject> system;
    public static LightenUpHistory historySystem;
    public static bool isFinished;
    /// <summary>Set again every 60 seconds by Controller; the next stage then comes after an interstitial.</summary>
    public static bool showInter;

    public Sprite bulbOn;
    public Sprite bulbOff;
    public GameObject bulbPrefab;
    public GameObject batteryPrefab;
    public GameObject lineConnectedPrefab;
    public GameObject doubleLineConnectedPrefab;
    public GameObject linePrefab;
    public Text hintTxt;
    public PopupWin popupWin;
    public PopupInvite popupInvite;

    /// <summary>Wires of each span in the solved picture, by the Line at its left or lower end.</summary>
    private Dictionary<Line, byte> solution;

    /// <summary>
    /// A stage is a picture of its solved board, one character a cell: '1' to '8' a bulb needing that
    /// many wires, 'B' a battery, '-' '=' one and two wires along a row, '|' 'H' along a column.
    /// </summary>
    void Start()
    {
        main = this;
        isFinished = false;
        historySystem = null;

        string[] stages = Resources.Load<TextAsset>("Levels/" + Level.value).text.Replace("\r", string.Empty).Split(new string[] { "\n\n" }, System.StringSplitOptions.RemoveEmptyEntries);
        string[] rows = stages[Stage.value - 1].Trim().Split('\n');
        int width = rows[0].Length;
        int height = rows.Length;

        LightenUpObject.matrixLenght = Mathf.Max(width, height);
        float cell = 5f / LightenUpObject.matrixLenght;
        LightenUpObject.scaleBulb = LightenUpObject.scaleBattery = 0.6f * cell;
        LightenUpObject.zoomScaleBulb = LightenUpObject.zoomScaleBattery = 0.7f * cell;
        LightenUpObject.totalBulb = 0;

        system = new List<LightenUpObject>();
        solution = new Dictionary<Line, byte>();
        // By column, then row counted up from the bottom of the picture.
        MultiKeyDictionary<int, int, LightenUpObject> board = new MultiKeyDictionary<int, int, LightenUpObject>();

        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                char node = rows[height - 1 - y][x];
                if (node != 'B' && (node < '1' || node > '8')) continue;

                LightenUpObject data = Instantiate(node == 'B' ? batteryPrefab : bulbPrefab).GetComponent<LightenUpObject>();
                float scale = node == 'B' ? LightenUpObject.scaleBattery : LightenUpObject.scaleBulb;
                data.transform.localPosition = new Vector2((x - (width - 1) / 2f) * cell, (y - (height - 1) / 2f) * cell);
                data.transform.localScale = new Vector2(scale, scale);
                data.OnStart(node == 'B' ? (byte)0 : (byte)(node - '0'));
                if (node != 'B') LightenUpObject.totalBulb++;

                board[x][y] = data;
                system.Add(data);
            }
        }

        // Each object gets a Line to its nearest neighbour to the right and above, and that
        // neighbour a Line back.
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                if (!board.ContainsKey(x, y)) continue;

                for (int k = x + 1; k < width; k++)
                {
                    if (board.ContainsKey(k, y))
                    {
                        board[x][y].lineXUpper = new Line(board[k][y]);
                        board[k][y].lineXLower = new Line(board[x][y]);
                        solution[board[x][y].lineXUpper] = Wires(rows[height - 1 - y][x + 1], '-', '=');
                        break;
                    }
                }

                for (int k = y + 1; k < height; k++)
                {
                    if (board.ContainsKey(x, k))
                    {
                        board[x][y].lineYUpper = new Line(board[x][k]);
                        board[x][k].lineYLower = new Line(board[x][y]);
                        solution[board[x][y].lineYUpper] = Wires(rows[height - 2 - y][x], '|', 'H');
                        break;
                    }
                }
            }
        }

        // A span along a row and a span along a column cross when each passes between the other's ends.
        foreach (LightenUpObject a in system)
        {
            if (!a.lineXUpper) continue;

            foreach (LightenUpObject b in system)
            {
                if (!b.lineYUpper) continue;

                Vector3 left = a.transform.localPosition;
                Vector3 bottom = b.transform.localPosition;
                if (left.x < bottom.x && bottom.x < a.lineXUpper.connectToObject.transform.localPosition.x
                    && bottom.y < left.y && left.y < b.lineYUpper.connectToObject.transform.localPosition.y)
                {
                    Cross(a.lineXUpper, b.lineYUpper);
                    Cross(a.lineXUpper.connectToObject.lineXLower, b.lineYUpper);
                    Cross(b.lineYUpper, a.lineXUpper);
                    Cross(b.lineYUpper.connectToObject.lineYLower, a.lineXUpper);
                }
            }
        }

        UpdateHint();
    }

    /// <summary>Links a crossing span into the front of a Line's list.</summary>
    static void Cross(Line line, Line crossing)
    {
        line.crossoverLine = new CrossoverLine(crossing, line.crossoverLine);
    }

    static byte Wires(char cell, char single, char twin)
    {
        return (byte)(cell == single ? 1 : cell == twin ? 2 : 0);
    }

    void Update()
    {
        // Escape closes the invite popup if it shows; otherwise it goes back, unless the shop is
        // open, which Controller closes.
        if (Input.GetKeyDown(KeyCode.Escape) && !Controller.main.canvasShop)
        {
            if (popupInvite.gameObject.activeSelf)
            {
                popupInvite.isDisable = true;
            }
            else
            {
                ButtonBack();
            }
        }
    }

    public void ButtonBack()
    {
        Controller.main.SoundButton();
        Controller.LoadStageScene();
    }

    public void ButtonUndo()
    {
        if (historySystem && !isFinished)
        {
            historySystem = historySystem.Undo();
        }
    }

    /// <summary>
    /// Puts right one wire from the solution, first taking away one the solution does not have.
    /// With no hints left it invites to the shop.
    /// </summary>
    public void ButtonHint()
    {
        if (isFinished) return;

        if (PlayerPrefs.GetInt("Hint") > 0)
        {
            if (Hint(true) || Hint(false))
            {
                PlayerPrefs.SetInt("Hint", PlayerPrefs.GetInt("Hint") - 1);
                UpdateHint();
            }
        }
        else
        {
            popupInvite.gameObject.SetActive(true);
        }
    }

    /// <summary>Changes the first span with more wires than the solution (remove) or fewer; true when one changed.</summary>
    bool Hint(bool remove)
    {
        foreach (LightenUpObject data in system)
        {
            for (int i = 0; i < 2; i++)
            {
                bool isX = i == 0;
                Line line = isX ? data.lineXUpper : data.lineYUpper;
                if (!line) continue;

                int wires = (line.isFirstConnect ? 1 : 0) + (line.isSecondConnect ? 1 : 0);
                if (remove && wires > solution[line]) return data.Diconnect(isX, true, true);
                if (!remove && wires < solution[line]) return data.OnConnected(isX, true, true);
            }
        }
        return false;
    }

    /// <summary>The win popup's Next button; the popup calls NextStage once it has closed.</summary>
    public void ButtonNext()
    {
        popupWin.isDisable = true;
    }

    public void Finish()
    {
        if (isFinished) return;

        isFinished = true;
        Controller.main.SoundWin();
        // The stored value is one more than the stages done.
        if (PlayerPrefs.GetInt("lvdmk" + Level.value) < Stage.value + 1)
        {
            PlayerPrefs.SetInt("lvdmk" + Level.value, Stage.value + 1);
        }
        popupWin.gameObject.SetActive(true);
    }

    public void NextStage()
    {
        popupWin.gameObject.SetActive(false);
        Stage.value++;

        if (showInter && Ads.main.IsInterstitialIsReady())
        {
            // Ads.HandleInterstitialClosed opens the next stage or the level list.
            showInter = false;
            Ads.actionAfterCloseIntertitial = Ads.ActionAfterCloseInterstitial.OpenStage;
            Ads.main.ShowInterstitial();
        }
        else if (Stage.value > Stage.total)
        {
            Controller.LoadLevelScene();
        }
        else
        {
            Controller.LoadGamePlayScene();
        }
    }

    public void UpdateHint()
    {
        hintTxt.text = PlayerPrefs.GetInt("Hint").ToString();
    }
}
