/*
 * Star rating panel: five buttons light stars one to N and record the choice, which enables the
 * rate button. Ratings of 4 or 5 open the game's store page, while 1 to 3 open an Android mail
 * chooser with a prefilled feedback subject. Both paths hide the panel afterwards. Unlit stars use
 * Controller.main.colorDark and lit ones opaque white.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Rate : MonoBehaviour
{
    public Button RateBtn;
    public Text starTxt;
    public Image star1;
    public Image star2;
    public Image star3;
    public Image star4;
    public Image star5;
    /// <summary>
    /// Chosen rating from 1 to 5; it stays 0 until a star is pressed, which is why the rate button
    /// starts disabled.
    /// </summary>
    byte star;
    /// <summary>
    /// Recipient list for the feedback mail; EXTRA_EMAIL takes a string array.
    /// </summary>
    string[] sentToEmail = new string[] { "feedback@studio.example" };

    void Start()
    {
        star1.color = Controller.main.colorDark;
        star2.color = Controller.main.colorDark;
        star3.color = Controller.main.colorDark;
        star4.color = Controller.main.colorDark;
        star5.color = Controller.main.colorDark;
        // Kept off until a Star method sets a rating.
        RateBtn.interactable = false;
    }

    void Update()
    {

    }

    public void Star1()
    {
        starTxt.text = "1 Star";
        // Vector4.one converts to opaque white for a lit star.
        star1.color = Vector4.one;
        star2.color = Controller.main.colorDark;
        star3.color = Controller.main.colorDark;
        star4.color = Controller.main.colorDark;
        star5.color = Controller.main.colorDark;
        star = 1;
        RateBtn.interactable = true;
    }

    public void Star2()
    {
        starTxt.text = "2 Star";
        star1.color = Vector4.one;
        star2.color = Vector4.one;
        star3.color = Controller.main.colorDark;
        star4.color = Controller.main.colorDark;
        star5.color = Controller.main.colorDark;
        star = 2;
        RateBtn.interactable = true;
    }

    public void Star3()
    {
        starTxt.text = "3 Star";
        star1.color = Vector4.one;
        star2.color = Vector4.one;
        star3.color = Vector4.one;
        star4.color = Controller.main.colorDark;
        star5.color = Controller.main.colorDark;
        star = 3;
        RateBtn.interactable = true;
    }

    public void Star4()
    {
        starTxt.text = "4 Star";
        star1.color = Vector4.one;
        star2.color = Vector4.one;
        star3.color = Vector4.one;
        star4.color = Vector4.one;
        star5.color = Controller.main.colorDark;
        star = 4;
        RateBtn.interactable = true;
    }

    public void Star5()
    {
        star1.color = Vector4.one;
        star2.color = Vector4.one;
        star3.color = Vector4.one;
        star4.color = Vector4.one;
        star5.color = Vector4.one;
        starTxt.text = "5 Star";
        star = 5;
        RateBtn.interactable = true;
    }

    /// <summary>
    /// For example, star 4 opens the store page, while star 3 goes to the feedback mail.
    /// </summary>
    public void RateButton()
    {
        if (star > 3)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.dalsavo.lightpuzzle");
            gameObject.SetActive(false);
        }
        else StartCoroutine(FeedBack());
    }

    IEnumerator FeedBack()
    {
        // Waits for the end of the frame before calling into Android.
        yield return new WaitForEndOfFrame();
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        // The message/rfc822 type limits the chooser to apps that handle mail.
        intentObject.Call<AndroidJavaObject>("setType", "message/rfc822");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Feedback to Lighten Up Star");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), string.Empty);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_EMAIL"), sentToEmail);

        // The intent is started from Unity's current activity, wrapped in a chooser so the player
        // picks the mail app.
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Please give us feedback via Gmail to improve this game. Thank you for your support!");
        currentActivity.Call("startActivity", jChooser);
        // The panel is hidden right after the chooser is launched, whether or not a mail is sent.
        gameObject.SetActive(false);
    }
}
