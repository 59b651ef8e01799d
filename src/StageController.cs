/*
 * Builds the stage-select grid for the current level. It reads the saved progress, spawns one
 * unlocked or locked stage object per stage, places them four to a row and highlights the current
 * stage; Escape goes back to the level scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageController : MonoBehaviour
{
    private Stage[] stages;

    public GameObject stagePrefab;
    public GameObject lockStagePrefab;

    public Sprite spriteCurrentStage;

    private byte pointer;
    private bool slideUp;
    private bool slideDown;

    private byte i;
    private Vector2 position;
    private float timeBegin;
    private bool isAppear;
    public static bool moving;

    private float mousePositionY;

    private bool isUp;
    private bool isDown;

    public Text numberStage;
    public Text nameLV;

    // Use this for initialization
    void Start()
    {
        nameLV.text = Level.name;

        stages = new Stage[Stage.total];

        // Saved progress cur marks stages with an index below cur as unlocked, so cur = 3 unlocks
        // indices 0 and 1, locks the rest, shows "2/total" and highlights index 2.
        int cur = PlayerPrefs.GetInt("lvdmk" + Level.value);

        numberStage.text = (cur - 1).ToString() + "/" + Stage.total.ToString();

        i = 0;

        while (i < stages.Length)
        {
            GameObject root;

            if (cur <= i)
            {
                root = Instantiate(lockStagePrefab, transform);
            }
            else
            {
                root = Instantiate(stagePrefab, transform);
            }

            stages[i] = root.GetComponent<Stage>();
            stages[i].OnStart((byte)(i + 1), (byte)(i / 24));

            // The column comes from i % 4 and the row from i / 4, with rows 150 apart going down
            // from y = 320; for example, i = 5 is placed at (-75, 170).
            switch (i % 4)
            {
                case 0:
                    position.x = -225;
                    break;
                case 1:
                    position.x = -75;
                    break;
                case 2:
                    position.x = 75;
                    break;
                case 3:
                    position.x = 225;
                    break;

            }

            stages[i].transform.localPosition = new Vector2(position.x, 320 - (i / 4) * 150);

            i++;
        }

        i = 0;

        // When every stage is cleared, cur is greater than the total and no stage gets the
        // current-stage sprite.
        if (cur <= Stage.total)
        {
            stages[cur - 1].GetComponent<Image>().sprite = spriteCurrentStage;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Escape();
        }
    }

    public void Escape()
    {
        Controller.main.SoundButton();
        Controller.LoadLevelScene();
    }
}
