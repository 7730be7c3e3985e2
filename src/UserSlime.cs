/*
 * Represents one saved slime in a UI list. It stores the setting indices that LoadSlime passes to
 * ARSelect, draws its sprite, colour, items and gradient, and opens the selling window.
 * SlimeWasSell disables the component, so LoadSlime and BtnSell do nothing while it stays
 * disabled.
 */
using UnityEngine;

public class UserSlime : MonoBehaviour
{
	public UI2DSprite spriteUI;
	public UI2DSprite gradientSpriteUI;
	public UI2DSprite[] itemsUI;

	[Header("Settings")]
	public int currentTexture;
	public int currentColor;
	public int currentItems;
	public int currentSettingNum;

	public int currentIndexPP;

	[Header("Sell")]
	public TweenAlpha tweenSell;

	public void SetSlimeSettings(int _texture,int _color,int _items,int _currentSettingNum,int _indexPP)
	{
		currentTexture=_texture;
		currentColor=_color;
		currentItems=_items;
		currentSettingNum=_currentSettingNum;

		// currentIndexPP is stored here but not passed on by LoadSlime.
		currentIndexPP=_indexPP;
	}

	public void SetSlime(Sprite _spriteTex,Color _color,Sprite _spriteItem,bool isNeedChangeColor)
	{
		spriteUI.sprite2D=_spriteTex;
		spriteUI.color=_color;

		foreach (UI2DSprite us in itemsUI)
		{
			us.sprite2D=_spriteItem;
			
			if (isNeedChangeColor)
			{
				// Random.Range with ints excludes the upper bound, so the index stays within
				// randomColors, and each item draws its own colour.
				us.color=SwimmingObjectsController.Instance.randomColors[Random.Range(0,SwimmingObjectsController.Instance.randomColors.Length)];
			}
		}
	}

	//LoadSlime
	public void LoadSlime()
	{
		if (enabled)
		{
			ARSelect.Instance.LoadGame_Mode4(currentTexture,currentColor,currentItems,currentSettingNum);
		}
	}

	public void SetGradient(Sprite _gradientSprite)
	{
		if (_gradientSprite!=null)
		{
			gradientSpriteUI.gameObject.SetActive(true);
			gradientSpriteUI.sprite2D=_gradientSprite;
		}else
		{
			gradientSpriteUI.gameObject.SetActive(false);
		}
	}

	public void BtnSell()
	{
		if (enabled)
		{
			SlimeMaker.Instance.OpenWindowSelling(this);
		}
	}

	public void SlimeWasSell()
	{
		tweenSell.ResetToBeginning();
		tweenSell.PlayForward();
		enabled=false;
	}
}
