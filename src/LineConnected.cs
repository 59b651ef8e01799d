using UnityEngine;

/// <summary>
/// The drawing of a single or double wire. A tap on it takes one wire away from the object it was
/// set with.
/// </summary>
public class LineConnected : MonoBehaviour
{
    private LightenUpObject lightenUpObject;
    private bool isX;
    private bool isUpper;

    public void SetData(LightenUpObject lightenUpObject, bool isX, bool isUpper)
    {
        this.lightenUpObject = lightenUpObject;
        this.isX = isX;
        this.isUpper = isUpper;
    }

    void OnMouseDown()
    {
        if (!GameController.isFinished && !DrawLine.justOne)
        {
            lightenUpObject.Diconnect(isX, isUpper, true);
        }
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }
}
