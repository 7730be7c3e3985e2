/*
 * Shows a tab's on or off sprite, and switches for good to the new sprite pair once the tab has
 * been activated with useNewSprite set.
 */
using UnityEngine;

public class TabMode : MonoBehaviour
{
	public bool useNewSprite;

	public Sprite spriteOn;
	public Sprite spriteOff;

	public Sprite newSpriteOn;
	public Sprite newSpriteOff;

	private UI2DSprite sprite;
	private UIButton button;

	private Sprite currentSpriteOn;
	private Sprite currentSpriteOff;

	private string prefKeyPrefix = "TabButton_";

	public void TabSetActive(bool isOn)
	{
		if (isOn && useNewSprite)
		{
			// The key is per object name and survives restarts; PickSprite checks only that it
			// exists, so the stored 1 is never read.
			PlayerPrefs.SetInt(prefKeyPrefix + gameObject.name, 1);
		}

		PickSprite(isOn);
	}

	private void OnClick()
	{
		TabSetActive(true);
	}

	private void PickSprite(bool isOn)
	{
		if (PlayerPrefs.HasKey(prefKeyPrefix + gameObject.name))
		{
			currentSpriteOn = newSpriteOn;
			currentSpriteOff = newSpriteOff;
		}
		else
		{
			currentSpriteOn = spriteOn;
			currentSpriteOff = spriteOff;
		}

		GetComponent<UI2DSprite>().sprite2D = isOn ? currentSpriteOn : currentSpriteOff;
		GetComponent<UIButton>().normalSprite2D = isOn ? currentSpriteOn : currentSpriteOff;
	}
}
