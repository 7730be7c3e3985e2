/*
 * Serializable grid layout values: position, arrangement, cell size and a row limit.
 */
using UnityEngine;

[System.Serializable]
public class UIGridSettings
{
	public Vector3 positionGrid;
	public UIGrid.Arrangement arrangement;
	public float cellWidth;
	public float cellHeight;
	public int rowLimit = 2;
}
