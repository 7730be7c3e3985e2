/*
 * Selector tab for the slime maker. A click tells SlimeMaker which texture, color or item tab to
 * open. TabSetActive shows the tab's on or off state by swapping its sprite and showing or hiding
 * its content container.
 */
using UnityEngine;
using System.Collections.Generic;

public class MakeTab : MonoBehaviour
{
	public int tabIndex;
	public TypeMakeTab type;
	public enum TypeMakeTab {textures, colors, items};
	public GameObject container;
    public Optim_Make optim_Make;
	public Sprite spriteOn;
	public Sprite spriteOff;

    public List<LockItem> tabLockItems;

    void OnClick()
	{
		// type holds one value, so at most one of these three checks matches.
		if(type == TypeMakeTab.textures){SlimeMaker.Instance.ChangeTab_Textures(tabIndex);}
		if(type == TypeMakeTab.colors){SlimeMaker.Instance.ChangeTab_Colors(tabIndex);}
		if(type == TypeMakeTab.items){SlimeMaker.Instance.ChangeTab_Items(tabIndex);}
	}

	public void TabSetActive(bool isOn)
	{
		// Expects a UI2DSprite on this object; the UIButton and container are optional.
		this.GetComponent<UI2DSprite>().sprite2D = isOn ? spriteOn : spriteOff;
        if (this.GetComponent<UIButton>() != null)
        {
            this.GetComponent<UIButton>().normalSprite2D = isOn ? spriteOn : spriteOff;
        }

		if(container != null)
		{
			container.SetActive(isOn);
		}

        // The optim_Make content is loaded only when the tab turns on, never when it turns off.
        if (isOn && optim_Make != null)
        {
            optim_Make.Load();
        }
	}
}
