/*
 * Animates a popup open each time it is enabled and closed on request. OnEnable raises isStart and
 * starts UpdatePopup, which fades the backdrop in and then grows the content. Setting isDisable
 * later makes the same coroutine shrink the content, fade the backdrop out and call EndPopup,
 * which subclasses override to decide what closing does.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Popup : MonoBehaviour
{
    public GameObject content;
    public bool isStart;
    public bool isDisable;
    public RawImage rImage;

    void Start()
    {

    }

    void OnEnable()
    {
        isStart = true;
        isDisable = false;
        StartCoroutine(UpdatePopup());
    }

    /// <summary>
    /// Deactivating the GameObject stops this coroutine, so each enable starts again from a
    /// transparent backdrop and zero scale.
    /// </summary>
    IEnumerator UpdatePopup()
    {
        Vector4 color = Vector4.zero;
        Vector2 scale = Vector2.zero;
        while (this)
        {
            if (isStart)
            {
                content.transform.localScale = scale;
                // Alpha rises 4 per second with no clamp, so it ends slightly above 0.85; at 60
                // fps that is about 13 steps of 0.067.
                while (color.w < 0.85f)
                {
                    color.w += 4 * Time.deltaTime;
                    rImage.color = color;
                    yield return new WaitForSeconds(Time.deltaTime);
                }
                while (scale.x < 1)
                {
                    scale.x += 4 * Time.deltaTime;
                    scale.y = scale.x;
                    if (scale.x > 1) scale.x = scale.y = 1;
                    content.transform.localScale = scale;
                    yield return new WaitForSeconds(Time.deltaTime);
                }
                isStart = false;
            }
            else if (isDisable)
            {
                content.transform.localScale = scale;
                while (scale.x > 0)
                {
                    scale.x -= 8 * Time.deltaTime;
                    scale.y = scale.x;
                    if (scale.x < 0) scale.x = scale.y = 0;
                    content.transform.localScale = scale;
                    yield return new WaitForSeconds(Time.deltaTime);
                }
                while (color.w > 0)
                {
                    color.w -= 8 * Time.deltaTime;
                    rImage.color = color;
                    yield return new WaitForSeconds(Time.deltaTime);
                }
                // isDisable stays true, so while the object is still active each later pass skips
                // both loops and calls EndPopup again.
                EndPopup();
            }
            yield return new WaitForSeconds(Time.deltaTime);
        }
    }

    public virtual void EndPopup()
    {
    }
}
