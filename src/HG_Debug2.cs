/*
 * Renames each listed object to HG_Level_ plus its one-based index, so objects[0] becomes
 * HG_Level_1.
 */
using UnityEngine;

public class HG_Debug2 : MonoBehaviour {
    public GameObject[] objects;
    [ContextMenu("Rename")]
    public void Rename()
    {
        for(int i=0;i<objects.Length;i++)
        {
            objects[i].name = "HG_Level_" + (i + 1);
        }
    }
}
