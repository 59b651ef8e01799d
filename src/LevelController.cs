/*
 * Both Escape and the Back button play the click sound and return to the Home scene.
 */
using UnityEngine;

public class LevelController : MonoBehaviour
{



    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Back();
        }
    }

    public void Back()
    {
        Controller.main.SoundButton();
        Controller.LoadHomeScene();
    }



}
