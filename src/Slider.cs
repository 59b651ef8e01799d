/*
 * Scrolls the level list vertically. All items share the static offset currentRootPositionY, and
 * each draws itself at that offset plus its own starting y. The first item to start runs
 * SlideRoot, which turns mouse drags into offset changes with easing, pulls the list back past the
 * 0 and 600 limits, and sets onMove so that Level ignores drag-ending clicks. Because the offset
 * is static, it persists when the scene is loaded again.
 */
using UnityEngine;
using System.Collections;

public class Slider : MonoBehaviour
{
    private float currentWithRootPositionY;
    public static float currentRootPositionY;
    public static float maxPositionY;

    public static Slider isActive;
    Vector2 position;
    Vector2 scale;

    void Start()
    {
        currentWithRootPositionY = transform.localPosition.y;
        // Once the old coroutine owner is destroyed it counts as null, so the first item in a
        // newly loaded scene takes over.
        if (!Slider.isActive)
        {
            Slider.isActive = this;
            StartCoroutine(SlideRoot());
        }
        position = transform.localPosition;
        scale = transform.localScale;
    }

    void Update()
    {
        position.y = Slider.currentRootPositionY + currentWithRootPositionY;
        transform.localPosition = position;

        if (position.y < 354)
        {
            scale.y = 1;
            transform.localScale = scale;
        }
        else
        {
            // Items flatten between y 354 and 448.5: at 354 the scale is 1, at 401.25 it is 0.5
            // and from 448.5 upward it is 0.
            float sf = 448.5f - position.y;
            if (sf > 0)
            {
                scale.y = sf / 94.5f;
                transform.localScale = scale;
            }
            else
            {
                scale.y = 0;
                transform.localScale = scale;
            }
        }
    }


    //-----move level---

    public static bool onMove;
    IEnumerator SlideRoot()
    {
        float speed = 0;
        float firstY = 0;
        float firstRootY = 0;
        float targetY = 0;
        bool first = true;
        while (this)
        {
            if (Input.GetMouseButton(0))
            {
                if (first)
                {
                    first = false;
                    firstY = Input.mousePosition.y;
                    // The offset is chosen so that currentRootPositionY does not jump on the first
                    // frame of a press.
                    firstRootY = currentRootPositionY - firstY;
                    onMove = false;
                }
                speed = Input.mousePosition.y - firstY;
                // firstY chases the mouse at four times the gap per second. A 100-pixel gap at dt
                // 0.02 moves it 8 pixels.
                firstY += Time.deltaTime * speed * 4f;
                currentRootPositionY = firstY + firstRootY;

                // Once the gap passes 50 pixels, onMove stays true until the next press resets it.
                if (!onMove)
                {
                    if (speed > 50 || speed < -50)
                    {
                        onMove = true;
                    }
                    else
                    {
                        onMove = false;
                    }
                }

            } //Nếu ko
            else
            {
                if (!first)
                {
                    first = true;
                    targetY = Input.mousePosition.y;
                    speed = targetY - firstY;
                }

                // Past 600 a leftover upward speed is cut to 1% each frame; otherwise the list
                // eases back by 8×dt of the overshoot. At 700 with dt 0.02 it moves to 684.
                if (currentRootPositionY > 600)
                {//Slide đến nơi rồi
                    if (speed > 1)
                    {
                        speed *= 0.01f;
                        firstY += Time.deltaTime * speed * 4f;
                        currentRootPositionY = firstY + firstRootY;
                    }
                    else
                    {
                        currentRootPositionY += (600 - currentRootPositionY) * 8 * Time.deltaTime;
                    }
                }
                else if (currentRootPositionY < 0)
                {
                    if (speed < -1)
                    {
                        speed *= 0.01f;
                        firstY += Time.deltaTime * speed * 4f;
                        currentRootPositionY = firstY + firstRootY;
                    }
                    else
                    {
                        currentRootPositionY += (0 - currentRootPositionY) * 8 * Time.deltaTime;
                    }
                }
                else
                {
                    // Between the limits the list keeps gliding toward the release point.
                    speed = targetY - firstY;
                    firstY += Time.deltaTime * speed * 4f;
                    currentRootPositionY = firstY + firstRootY;
                }
            }
            // This waits about one frame.
            yield return new WaitForSeconds(Time.deltaTime);
        }
    }

}
