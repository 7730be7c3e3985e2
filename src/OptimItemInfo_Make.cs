/*
 * Serializable item data adding a button type, a number and settings fields to the shared item
 * fields.
 */
using UnityEngine;

[System.Serializable]
public class OptimItemInfo_Make : OptimItemInfo_Par
{
	[Header("Make.cs")]
	public Mode4_TypeBtn type;
	public int NUM;

	public int settingsNum;
	public bool isNeedEnableAdditionalSettings;
}
