/*
 * Invite popup: closing normally hides it, but ButtonShop makes the first EndPopup open the shop
 * and the next pass hide it.
 */
using UnityEngine;

public class PopupInvite : Popup
{
    bool isEscape = true;

    public void ButtonShop()
    {
        isDisable = true;
        isEscape = false;
    }

    public override void EndPopup()
    {
        if (isEscape) gameObject.SetActive(false);
        else
        {
            isEscape = true;
            if (GameController.main)
                Controller.main.OpenShop();
        }
    }
}
