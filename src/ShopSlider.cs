/*
 * Scrolls the shop items by dragging. Each item adds its own start offset to a shared static root
 * position. The first item to start runs SlideRoot, which turns mouse drags into root movement
 * with smoothing, overscroll and ease-back, and each item's Update places itself and squeezes its
 * height near the top. onMove tells buttons that the current press has become a drag.
 */
using UnityEngine;
using System.Collections;

public class ShopSlider : MonoBehaviour
{
    float currentWithRootPositionY;
    public static float currentRootPositionY;
    public static float maxPositionY;
    /// <summary>
    /// Unity's null check treats a destroyed owner as null, so a new slider can take over once the
    /// old one is gone.
    /// </summary>
    public static ShopSlider isActive = null;
    Vector2 position;
    Vector2 scale;
    float sf;
    public static bool onMove;

    void Start()
    {
        currentWithRootPositionY = transform.localPosition.y;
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
        // Below 341.05 (520.55 − 179.5) an item moves freely at height 0.9; above that it stays
        // pinned and shrinks: at y 430.8, sf is 89.75 and the scale 0.45, reaching 0 at 520.55.
        if (position.y < 520.55f - 179.5f)
        {
            scale.y = .9f;
            transform.localScale = scale;
            transform.localPosition = position;
        }
        else
        {
            transform.localPosition = new Vector3(position.x, 520.55f - 179.5f);
            sf = 520.55f - position.y;
            if (sf > 0)
            {
                scale.y = sf * .9f / 179.5f;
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
                    // Offset between the root and the pointer at press, so the root follows the
                    // pointer without jumping.
                    firstRootY = currentRootPositionY - firstY;
                    onMove = false;
                }
                speed = Input.mousePosition.y - firstY;
                // firstY closes 4 × dt of the gap each pass: pressing at 100 with the root at 200
                // and moving to 300 at dt 0.02 moves firstY to 116 and the root to 216.
                firstY += Time.deltaTime * speed * 4;
                currentRootPositionY = firstY + firstRootY;
                // A gap over 50 pixels marks the press as a drag until the next press.
                if (!onMove) if (speed > 50 || speed < -50) onMove = true;
            }
            else
            {

                if (!first)
                {
                    first = true;
                    targetY = Input.mousePosition.y;
                    speed = targetY - firstY;
                }
                // Past 600 the remaining fling shrinks by 0.01 each pass, then the root eases
                // back, for example from 700 at dt 0.02 to 684.
                if (currentRootPositionY > 600) // phía trên
                {
                    if (speed > 1)
                    {
                        speed *= 0.01f;
                        firstY += Time.deltaTime * speed * 4;
                        currentRootPositionY = firstY + firstRootY;
                    }
                    else
                    {
                        currentRootPositionY += (600 - currentRootPositionY) * 8 * Time.deltaTime;
                    }
                }
                else if (currentRootPositionY < 0) // phía dưới
                {
                    if (speed < -1)
                    {
                        speed *= 0.01f;
                        firstY += Time.deltaTime * speed * 4;
                        currentRootPositionY = firstY + firstRootY;
                    }
                    else
                    {
                        currentRootPositionY += (0 - currentRootPositionY) * 8 * Time.deltaTime;
                    }
                }
                else
                {
                    // Within range the root keeps closing on the release point, finishing the
                    // trailing motion.
                    speed = targetY - firstY;
                    firstY += Time.deltaTime * speed * 4;
                    currentRootPositionY = firstY + firstRootY;
                }
            }
            yield return new WaitForSeconds(Time.deltaTime);
        }
    }
}
