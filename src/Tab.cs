/*
 * Swaps a tab's sprite between its on and off images, and the UIButton's normal sprite follows
 * only when the object has a UIButton.
 */
using UnityEngine;

public class Tab : MonoBehaviour
{
	public Sprite spriteOn;
	public Sprite spriteOff;

	public void TabSetActive(bool isOn)
	{
		GetComponent<UI2DSprite>().sprite2D=isOn?spriteOn:spriteOff;
		if (GetComponent<UIButton>()!=null)
		{
			GetComponent<UIButton>().normalSprite2D=isOn?spriteOn:spriteOff;
		}
	}
	public void TabSetActive_True()
	{
		TabSetActive(true);
	}
	public void TabSetActive_False()
	{
		TabSetActive(false);
	}
}
