/*
 * Swaps the tab's sprite, and the UIButton's normal sprite when the object has one, between the on
 * and off images, and opens the shop with shopIndex when clicked.
 */
using UnityEngine;

public class HG_Shop_Tab : MonoBehaviour {
    public int shopIndex;
    public Sprite spriteOn;
    public Sprite spriteOff;

    public void TabSetActive (bool isOn) {
        GetComponent<UI2DSprite> ().sprite2D = isOn ? spriteOn : spriteOff;
        if (GetComponent<UIButton> () != null) {
            GetComponent<UIButton> ().normalSprite2D = isOn ? spriteOn : spriteOff;
        }
    }

    public void TabSetActive_True () {
        TabSetActive (true);
    }

    public void TabSetActive_False () {
        TabSetActive (false);
    }

    void OnClick () {
        HG_Shop.Instance.OpenShop (shopIndex);
    }
}
