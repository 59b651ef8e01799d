/*
 * Runs the home screen. It publishes its canvas through the static HomeCanvas so that Controller
 * can show it once loading finishes, and it keeps the sound icon and AudioListener volume in line
 * with the stored sound setting.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeController : MonoBehaviour
{

    public GameObject CanvasOnScene;
    public static GameObject HomeCanvas;

    public Image renderSound;

    public Sprite spriteSoundOn;
    public Sprite spriteSoundOff;




    void Start()
    {
        HomeCanvas = CanvasOnScene;
        // While a Loading object exists, the canvas stays as the scene set it until
        // Controller.OnIterstitialClose activates it.
        if (!Loading.main)
        {
            HomeCanvas.SetActive(true);
        }

        if (PlayerPrefs.HasKey("SoundOff"))
        {
            renderSound.sprite = spriteSoundOff;
            AudioListener.volume = 0;
        }
        else
        {
            renderSound.sprite = spriteSoundOn;
            AudioListener.volume = 1;
        }
    }

    void Update()
    {
        // Quits only when no shop or rate popup is open; otherwise the Escape press is left to
        // Controller to close it.
        if (Input.GetKeyDown(KeyCode.Escape) && !Controller.main.canvasShop && !Controller.main.popupRate)
        {
            Application.Quit();
        }
    }

    public void OnShopButton()
    {
        Controller.main.SoundButton();
        Controller.main.OpenShop();
    }

    public void OnButtonPlay()
    {
        Controller.main.SoundButton();
        Controller.LoadLevelScene();
    }

    public void ButtonSound()
    {
        if (Controller.SwitchSound())
        {
            renderSound.sprite = spriteSoundOn;
        }
        else
        {
            renderSound.sprite = spriteSoundOff;
        }
        // The click plays after switching, so it is silent when sound has just been turned off.
        Controller.main.SoundButton();
    }

    /// <summary>
    /// This button only plays the click sound.
    /// </summary>
    public void ButtonShare()
    {
        Controller.main.SoundButton();
    }

    public void ButtonRate()
    {
        Controller.main.SoundButton();
        Controller.main.OpenPopupRate();
    }



}
