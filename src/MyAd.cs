/*
 * Rotates a cross-promotion banner: each time it is enabled, it shows the next sprite from
 * Controller.spriteAds and opens a store page named by that sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyAd : MonoBehaviour {
    private string link;
    private Image img;
    private void OnEnable()
    {
        int i = 0;
        img = GetComponent<Image>();
        if (PlayerPrefs.HasKey("CurrentApp"))
        {
            i = PlayerPrefs.GetInt("CurrentApp");
            // Stores the index for the next showing. With 3 sprites the shown indices run 0, 1, 2,
            // then a stored 3 fails this test and wraps to 0, saving 1.
            if (i < Controller.spriteAds.Length)
            {
                PlayerPrefs.SetInt("CurrentApp", i + 1);
            }
            else
            {
                i = 0;
                PlayerPrefs.SetInt("CurrentApp", 1);
            }
        }
        else
        {
            PlayerPrefs.SetInt("CurrentApp", i + 1);
        }
        img.sprite = Controller.spriteAds[i];
        link = "https://play.google.com/store/apps/details?id=" + img.sprite.name;
    }

    public void OnClickAds()
    {
        Application.OpenURL(link);
    }
}
