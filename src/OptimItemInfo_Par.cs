/*
 * Serializable base item data, grouped by inspector headers into enable, sprite and lock settings.
 */
using System;
using UnityEngine;

[System.Serializable]
public class OptimItemInfo_Par
{
	[Header("Enable")]
	public bool IsEnableItem;

	[Header("UI2dSprite")]
	public Sprite selectSprite;
	public string nameSprite;
	public string customPath;

	[Header("LockItem.cs")]
	public bool IsEnableLockItem = true;
	public TypeOfLock typeLock = TypeOfLock.Shop;
	public Pet.CurrencyType currencyType;
	public int itemIndex;
	public bool lockOnStart = true;
	public int price = 100;
	public bool useGlobalLock;
}
