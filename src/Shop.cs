/*
 * Shop screen: its buttons forward purchases, the free rewarded-ad hint and remove-ads to
 * Controller.main, and the back button destroys the screen. Every button does nothing while
 * ShopSlider.onMove is set, so releasing a drag over a button does not press it. A coroutine
 * started in Start refreshes the hint count and the free-hint label every 0.75 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Shop : MonoBehaviour
{
    /// <summary>
    /// Set while the rewarded ad is not ready, so the label is reset to "Free Hint" only once, when
    /// the ad becomes ready.
    /// </summary>
    bool checkFirst;

    public Text txtInfoFree;
    public Text txtNumberHint;

    void Start()
    {
        StartCoroutine(LoadingEffect());
    }

    public void RemoveAdsButton()
    {
        if (!ShopSlider.onMove)
        {
            Controller.main.SoundButton();
            Controller.main.RemoveAds();
        }
    }

    public void OnBackButton()
    {
        if (!ShopSlider.onMove)
        {
            Escape();
        }
    }

    public void FreeHint()
    {
        if (!ShopSlider.onMove)
        {
            Controller.main.SoundButton();
            Ads.main.ShowAd("rewardedVideo");
        }
    }

    public void Buy12Hint()
    {
        if (!ShopSlider.onMove)
        {
            Controller.main.SoundButton();
            Controller.main.Buy12Hint();
        }
    }

    public void Buy30Hint()
    {
        if (!ShopSlider.onMove)
        {
            Controller.main.SoundButton();
            Controller.main.Buy30Hint();
        }
    }

    public void Buy50Hint()
    {
        if (!ShopSlider.onMove)
        {
            Controller.main.SoundButton();
            Controller.main.Buy50Hint();
        }
    }

    public void Buy200Hint()
    {
        if (!ShopSlider.onMove)
        {
            Controller.main.SoundButton();
            Controller.main.Buy200Hint();
        }
    }

    void Escape()
    {
        Controller.main.SoundButton();
        Destroy(gameObject);
    }

    public void UpdateHintInfo()
    {
        // Called by Purchaser after a hint pack is added.
        txtNumberHint.text = PlayerPrefs.GetInt("Hint").ToString();
    }

    IEnumerator LoadingEffect()
    {
        while (this)
        {
            if (Ads.main.IsUnityAdsIsReady("rewardedVideo"))
            {
                if (checkFirst)
                {
                    checkFirst = false;
                    txtInfoFree.text = "Free Hint";
                }
            }
            else
            {
                checkFirst = true;
                // Cycles Loading, Loading., Loading.., Loading..., then back to Loading, one step
                // per tick.
                switch (txtInfoFree.text)
                {
                    case "Free Hint": txtInfoFree.text = "Loading"; break;
                    case "Loading...": txtInfoFree.text = "Loading"; break;
                    default: txtInfoFree.text += "."; break;
                }
            }
            txtNumberHint.text = PlayerPrefs.GetInt("Hint").ToString();
            yield return new WaitForSeconds(.75f);
        }
    }
}
