using UnityEngine;

[System.Serializable]
public class OptimItemInfo_Select : OptimItemInfo_Par
{
    /// <summary>
    /// Adds slime-selection indices to the base item info; mode defaults to 1 and itemsNum to -1.
    /// </summary>
    public int NUM;
    public int settingsNum;

    [Header("SelectLizun.cs")]
    public int mode = 1;
    public int itemsNum = -1;
}
