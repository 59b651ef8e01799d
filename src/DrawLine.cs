using UnityEngine;

/// <summary>
/// The wire being dragged out of an object; only one is out at a time. It follows the pointer along
/// the row or the column the pointer leans to, and connects once the pointer reaches that
/// direction's neighbour. It goes away on connecting or when the button is released.
/// </summary>
public class DrawLine : MonoBehaviour
{
    public static GameObject justOne;
    private LightenUpObject from;

    public void OnStart(LightenUpObject from)
    {
        this.from = from;
        transform.localPosition = from.transform.localPosition;
    }

    void Update()
    {
        if (!Input.GetMouseButton(0))
        {
            Destroy(gameObject);
            return;
        }

        Vector2 lean = Controller.picker - (Vector2)from.transform.localPosition;
        bool isX = Mathf.Abs(lean.x) > Mathf.Abs(lean.y);
        float length = isX ? lean.x : lean.y;
        bool isUpper = length > 0;
        Line line = isX ? (isUpper ? from.lineXUpper : from.lineXLower) : (isUpper ? from.lineYUpper : from.lineYLower);

        // Turned as the wires are: -90 for X upper, 90 for X lower, 0 for Y upper, 180 for Y lower.
        transform.rotation = Quaternion.Euler(0, 0, isX ? (isUpper ? -90 : 90) : (isUpper ? 0 : 180));
        transform.localScale = new Vector2(1f / LightenUpObject.matrixLenght, Mathf.Abs(length));

        if (line)
        {
            Vector2 gap = line.connectToObject.transform.localPosition - from.transform.localPosition;
            // The pointer reaches the neighbour at its edge.
            if (Mathf.Abs(length) >= Mathf.Abs(isX ? gap.x : gap.y) - LightenUpObject.scaleBulb / 2)
            {
                from.OnConnected(isX, isUpper, true);
                Destroy(gameObject);
            }
        }
    }
}
