/*
 * Serializable item data adding a color and a color-selection type to the shared item fields.
 */
using UnityEngine;

[System.Serializable]
public class OptimItemInfo_Mode3 : OptimItemInfo_Par
{
	[Header("OptimPref_Mode3.cs")]
	public Color color;
	public Mode3_SelectColor_Type type;
}
