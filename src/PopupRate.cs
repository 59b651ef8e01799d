/*
 * A popup whose closing animation ends by destroying its GameObject.
 */
using UnityEngine;

public class PopupRate : Popup
{
    public override void EndPopup()
    {
        Destroy(gameObject);
    }
}
