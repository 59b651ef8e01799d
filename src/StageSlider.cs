/*
 * Scrolls items vertically by one shared offset. Each instance adds the static root offset to its
 * own starting y, and the first instance to start runs a coroutine that turns mouse drags into
 * that offset, with easing, damping past the ends and a spring back. Items flatten as they move
 * past the top edge.
 */
using System.Collections;
using UnityEngine;

public class StageSlider : MonoBehaviour
{
    float currentWithRootPositionY;

    public static float currentRootPositionY;
    public static float maxPositionY;

    public static StageSlider isActive;

    private Vector2 position;
    private Vector2 scale;
    float sf;
    public static bool onMove;

    void Start()
    {

        // The starting y is kept as this item's fixed distance from the shared root offset.
        currentWithRootPositionY = transform.localPosition.y;

        // Only one coroutine drives the static offset; a later instance takes over only if no
        // active one exists.
        if (!isActive)
        {
            isActive = this;
            StartCoroutine(SlideRoot());
        }

        position = transform.localPosition;
        scale = transform.localScale;
    }

    void Update()
    {

        position.y = currentRootPositionY + currentWithRootPositionY;

        transform.localPosition = position;
        if (position.y < 320)
        {

            scale.y = 1;
            transform.localScale = scale;

        }
        else
        {
            // Between y = 320 and y = 407.235 the y scale falls linearly from 1 to 0, so y = 363.6
            // gives a scale of about 0.5.
            sf = 407.235f - position.y;
            if (sf > 0)
            {
                scale.y = sf / (407.235f - 320f);
                transform.localScale = scale;
            }
            else
            {
                scale.y = 0;
                transform.localScale = scale;
            }
        }
    }

    IEnumerator SlideRoot()
    {
        float speed = 0f;
        float firstY = 0f;
        float firstRootY = 0f;
        float targetY = 0f;

        bool first = true;

        while (this)
        {
            if (Input.GetMouseButton(0))
            {
                if (first)
                {
                    first = false;
                    firstY = Input.mousePosition.y;
                    // On press, the gap between the root and the pointer is stored, so the root
                    // moves by how far the pointer travels instead of jumping to it.
                    firstRootY = currentRootPositionY - firstY;

                    onMove = false;
                }

                speed = Input.mousePosition.y - firstY;

                // firstY chases the pointer at four times the remaining gap per second, which
                // smooths the drag; a gap of 100 at 0.02 s per frame moves it 8 units.
                firstY += Time.deltaTime * speed * 4f;

                currentRootPositionY = firstY + firstRootY;

                if (onMove == false)
                {
                    // onMove becomes true once the lag passes 50 units and stays true until the
                    // next press.
                    if (speed > 50f || speed < -50f)
                    {
                        onMove = true;
                    }
                    else
                    {
                        onMove = false;
                    }


                }

            }
            else
            {
                if (!first)
                {
                    first = true;

                    targetY = Input.mousePosition.y;

                    speed = targetY - firstY;
                }

                // After release past 960 or below 0, a fling still heading outward is cut to 1%
                // each frame; otherwise the offset springs back at eight times the overshoot per
                // second.
                if (currentRootPositionY > 10f * 96f)
                {
                    if (speed > 1f)
                    {
                        speed *= 0.01f;
                        firstY += Time.deltaTime * speed * 4f;
                        currentRootPositionY = firstY + firstRootY;
                    }
                    else
                    {
                        currentRootPositionY += (10f * 96f - currentRootPositionY) * 4f * 2f * Time.deltaTime;
                    }
                }
                else if (currentRootPositionY < 0f)
                {
                    if (speed < -1f)
                    {
                        speed *= 0.01f;
                        firstY += Time.deltaTime * speed * 4f;
                        currentRootPositionY = firstY + firstRootY;
                    }
                    else
                    {
                        currentRootPositionY += (0f - currentRootPositionY) * 4f * 2f * Time.deltaTime;
                    }
                }
                else
                {
                    // Inside the bounds, the root keeps gliding toward the point where the pointer
                    // was released.
                    speed = targetY - firstY;
                    firstY += Time.deltaTime * speed * 4f;
                    currentRootPositionY = firstY + firstRootY;
                }
            }
            yield return new WaitForSeconds(Time.deltaTime);
        }

    }
}
