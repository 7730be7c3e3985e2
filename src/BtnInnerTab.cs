/*
 * Inner-tab button that asks ARSelect to open the tab given by its mode and tabIndex.
 */
using UnityEngine;

public class BtnInnerTab : MonoBehaviour
{
    public int mode;
    public int tabIndex;

    void OnClick()
    {
        ARSelect.Instance.OpenTab(mode, tabIndex);
    }
}
