using UnityEngine;

/// <summary>
/// The ring of a battery, which turns while the battery is hovered.
/// </summary>
public class RotateEffect : MonoBehaviour
{
    public bool ableRotate;

    void Update()
    {
        if (ableRotate)
        {
            transform.Rotate(0, 0, -90 * Time.deltaTime);
        }
    }
}
