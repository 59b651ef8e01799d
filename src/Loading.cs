/*
 * Shows an animated loading label while the Home scene loads in the background, and keeps this
 * object alive across the scene change so the animation continues; a newer instance destroys the
 * older one's object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Loading : MonoBehaviour {
    public Text loadingTxt;
	public static Loading main;
	void Start () {
		if (main) Destroy(main.gameObject);
		main = this;
        StartCoroutine(WaitForGameLoading());
        DontDestroyOnLoad(gameObject);
		SceneManager.LoadSceneAsync("Home");
    }
	void Update () {
		
	}

    IEnumerator WaitForGameLoading() {
        byte processWait = 0;
        // Appends a dot twice, then resets to "Loading." every 0.75 seconds, and stops once this
        // component is destroyed.
        while(this) {
            yield return new WaitForSeconds(.75f);
            if(processWait<2) {
                loadingTxt.text += ".";
                processWait++;
            } else {
                processWait = 0;
                loadingTxt.text = "Loading.";
            }
        }
    }
}
