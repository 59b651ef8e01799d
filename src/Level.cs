/*
 * Drives one level button. A level is unlocked exactly when PlayerPrefs holds "lvdmk" plus its
 * number, and the stored value minus one is shown as the number of stages done. A click on an
 * unlocked level stores the selection in statics and opens the Stage scene. A click on locked
 * level 3 starts its purchase and then polls until the level unlocks.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Level : MonoBehaviour
{
    public static string name;
    public static byte value = 3;

    public byte number;
    public byte totalStage;
    public Text inforTxt;
    public GameObject imageStar;
    public GameObject imgLock;

    void Start()
    {
        if (totalStage > 0)
        {

            if (PlayerPrefs.HasKey("lvdmk" + number))
            {
                // For example, a stored 4 with totalStage 10 shows "3/10".
                inforTxt.text = (PlayerPrefs.GetInt("lvdmk" + number) - 1) + "/" + totalStage;
            }
            else
            {//chưa mở khóa
                inforTxt.text = string.Empty;
                imageStar.SetActive(false);
                imgLock.SetActive(true);
            }

        }
    }

    public void ButtonClick()
    {
        // A click that ends a list drag is ignored.
        if (!Slider.onMove)
        {
            Controller.main.SoundButton();

            if (PlayerPrefs.HasKey("lvdmk" + number))
            {
                value = this.number;
                name = GetComponentInChildren<Text>().text;
                Stage.total = this.totalStage;
                Controller.LoadStageScene();

            }
            else
            {//chưa mở khóa

                switch (number)
                {

                    case 3:
                        Controller.main.BuyLV3();
                        StartCoroutine(CheckTextChange());
                        break;

                    default:
                        break;
                }

            }
        }

    }

    IEnumerator CheckTextChange()
    {
        // Checks once a second until the purchase writes the key; the polling stops only if this
        // object is destroyed first.
        while (!PlayerPrefs.HasKey("lvdmk" + number))
        {
            yield return new WaitForSeconds(1f);
        }
        inforTxt.text = (PlayerPrefs.GetInt("lvdmk" + number) - 1) + "/" + totalStage;
        imageStar.SetActive(true);
        imgLock.SetActive(false);
    }


}
