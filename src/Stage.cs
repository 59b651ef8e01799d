/*
 * Stage button: OnStart stores its number and shows it in a child Text, and a click that is not
 * part of a StageSlider drag stores it in the static Stage.value and loads the gameplay scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stage : MonoBehaviour
{
    [HideInInspector]
    public byte stage;
    public static byte value = 1;
    public static byte total;

    public void OnStart(byte stage, byte part)
    {
        this.stage = stage;
        if (GetComponentInChildren<Text>())
            GetComponentInChildren<Text>().text = stage.ToString();
    }

    public void OnClick()
    {
        if (!StageSlider.onMove)
        {
            Controller.main.SoundButton();
            Stage.value = stage;
            Controller.LoadGamePlayScene();
        }
    }

    void Update()
    {

    }

}
