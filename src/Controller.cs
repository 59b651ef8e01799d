/*
 * Keeps one persistent controller alive across scene loads. The first instance registers itself as
 * main, survives scene changes, loads the ad sprites, caches its audio sources and starts the ad
 * timers; any later copy destroys itself. Start's CheckCurrentLoad call and the one made ten
 * seconds later by CheckExtra together open the loading gate, which leads to FinishLoad and then
 * to the Home canvas. It also offers static scene-loading helpers that record where Escape should
 * lead, the sound toggle and the IAP, sound and popup entry points that scene buttons call.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Controller : MonoBehaviour
{

    public GameObject shopPrefab;
    public GameObject ratePrefab;
    public static Controller main;
    /// <summary>
    /// Counts CheckCurrentLoad calls; the gate opens only once it passes 1.
    /// </summary>
    private static byte currentNeederLoaded = 0;
    private static byte currentExtraLoaded = 0;
    private static bool timeCheckOut = false;
    public static Sprite[] spriteAds;
    public static string sceneNameEscapeTo;



    void Start()
    {
        if (Controller.main)
        {//Check if exits main
            if (Controller.main != this)
            {
                Object.Destroy(gameObject);
            }
        }
        else
        {
            Controller.main = this;
            IAP = GetComponent<Purchaser>();
            DontDestroyOnLoad(gameObject);
            StartCoroutine(CheckExtra());
            // With this call the count reaches 1 and nothing else happens; CheckExtra's later call
            // makes it 2.
            CheckCurrentLoad(true);

            //---Load Sprites---
            spriteAds = Resources.LoadAll<Sprite>("MyGame");

            // World units per screen pixel. For example, orthographicSize 5 on a 1000-pixel-high
            // screen gives 0.01.
            scalePicker = Camera.main.orthographicSize * 2 / Screen.height;
            audios = GetComponents<AudioSource>();
            StartCoroutine(CheckTimeIntertitial());
        }

        // These defaults are written by every instance, including a duplicate about to be
        // destroyed. Level treats a stored value of 1 as unlocked with 0 stages done, so levels 1
        // and 2 start open.
        if (!PlayerPrefs.HasKey("Hint"))
        {
            PlayerPrefs.SetInt("Hint", 3);
        }
        if (!PlayerPrefs.HasKey("lvdmk2"))
        {
            PlayerPrefs.SetInt("lvdmk2", 1);
        }
        if (!PlayerPrefs.HasKey("lvdmk1"))
        {
            PlayerPrefs.SetInt("lvdmk1", 1);
        }
    }

    /// <summary>
    /// Stops FinishLoad from running more than once.
    /// </summary>
    private static bool loaded = false;

    public static void CheckCurrentLoad(bool needer)
    {
        if (needer) currentNeederLoaded++;
        else
        {
            currentNeederLoaded++;
        }

        // Trace: Start makes the count 1 and returns. After ten seconds CheckExtra sets
        // timeCheckOut and makes it 2, so FinishLoad runs.
        if (currentNeederLoaded > 1)
        {
            if (!loaded)
            {//Nếu chưa loaded xong
                if (timeCheckOut || currentExtraLoaded > 0)
                {//Quá thời gian kiểm tra
                    FinishLoad();
                }
                return;
            }
        }
        else
        {
            return;
        }
    }

    void Update()
    {
        // Mouse offset from the screen centre in world units. With a 1000×1000 screen and scale
        // 0.01, a mouse at (700, 500) gives (2, 0).
        picker = (Input.mousePosition - screenHalfSize) * scalePicker;
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // An open rate popup is closed first; the shop is closed only when no popup is open.
            if (popupRate)
            {
                Destroy(popupRate);
            }
            else
            {
                Destroy(canvasShop);
            }
        }
    }

    /// <summary>
    /// Opens Home through an interstitial while one is ready; with ads off, at once.
    /// </summary>
    private static void FinishLoad()
    {
        loaded = true;
        if (Ads.main.IsInterstitialIsReady())
        {
            Ads.actionAfterCloseIntertitial = Ads.ActionAfterCloseInterstitial.OpenHome;
            Ads.main.ShowInterstitial();
        }
        else
        {
            main.OnIterstitialClose();
        }
    }

    IEnumerator CheckExtra()
    {
        yield return new WaitForSeconds(10f);
        // The flag must be set before the call, or the count of 2 would not pass the check and
        // loading would never finish.
        timeCheckOut = true;
        CheckCurrentLoad(false);
    }

    public void OnIterstitialClose()
    {
        HomeController.HomeCanvas.SetActive(true);
        Destroy(Loading.main.gameObject);
    }

    public static Vector2 picker;
    private float scalePicker;


    //--------Check Time--------------
    IEnumerator CheckTimeIntertitial()
    {
        // The loop ends once this object is destroyed, because Unity treats a destroyed object as
        // false.
        while (this)
        {
            yield return new WaitForSeconds(60);
            GameController.showInter = true;
        }
    }


    //------Auto Load Scene------------------

    public static void LoadHomeScene()
    {
        // The target Escape leads back to for each scene: Home goes nowhere, Level to Home, Stage
        // to Level and GamePlay to Stage.
        sceneNameEscapeTo = string.Empty;
        SceneManager.LoadScene("Home");
    }

    public static void LoadGamePlayScene()
    {
        sceneNameEscapeTo = "Stage";
        SceneManager.LoadScene("GamePlay");
    }

    public static void LoadLevelScene()
    {
        sceneNameEscapeTo = "Home";
        SceneManager.LoadScene("Level");
    }

    public static void LoadStageScene()
    {
        sceneNameEscapeTo = "Level";
        SceneManager.LoadScene("Stage");
    }


    /// <summary>
    /// Sound is off exactly when the "SoundOff" key exists, whatever its value. The method returns
    /// true when sound has just been turned on.
    /// </summary>
    static public bool SwitchSound()
    {
        if (PlayerPrefs.HasKey("SoundOff"))
        {
            PlayerPrefs.DeleteKey("SoundOff");
            AudioListener.volume = 1;
            return true;
        }
        else
        {
            PlayerPrefs.SetString("SoundOff", string.Empty);
            AudioListener.volume = 0;
            return false;
        }
    }

    //---------IAP----------

    public Purchaser IAP;

    public void RemoveAds()
    {
        IAP.BuyRemoveAds();
    }
    public void Buy12Hint()
    {
        IAP.Buy12Hint();
    }
    public void Buy30Hint()
    {
        IAP.Buy30Hint();
    }
    public void Buy50Hint()
    {
        IAP.Buy50Hint();
    }
    public void Buy200Hint()
    {
        IAP.Buy200Hint();
    }
    public void BuyLV3()
    {
        IAP.BuyLV3();
    }

    //--------Sound-------

    private AudioSource[] audios;

    /// <summary>
    /// Each index relies on the order of the AudioSource components on this object, so five are
    /// needed.
    /// </summary>
    public void SoundButton()
    {
        audios[0].Play();
    }

    public void SoundConnect()
    {
        audios[1].Play();
    }

    public void SoundWin()
    {
        audios[2].Play();
    }

    public void SoundPrizeReceive()
    {
        audios[3].Play();
    }

    public void SoundDotDiconnect()
    {
        audios[4].Play();
    }

    //-------open and close Popup

    public Color colorDark;

    public GameObject canvasShop;

    public GameObject popupRate;

    /// <summary>
    /// The instance is kept so that the Escape handlers here and in HomeController can tell whether
    /// the shop is open.
    /// </summary>
    public void OpenShop()
    {
        canvasShop = Instantiate(shopPrefab);
    }

    public void OpenPopupRate()
    {
        popupRate = Instantiate(ratePrefab);
    }



    //------Default

    private Vector3 screenHalfSize = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);

}
