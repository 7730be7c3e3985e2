using UnityEngine;

// An item button of the slime menus: its click loads that slime, or shows the lock's dialog
// while the LockItem on the same object is locked.
public class SelectLizun : MonoBehaviour
{
    public int NUM;
    public int settingsNum;
    public int mode = 1;
    public int itemsNum = -1;

    void OnClick()
    {
        LockItem li = GetComponent<LockItem>();
        if (li != null && li.isLocked)
            li.ShowLockDialog();
        else
            ARSelect.Instance.LoadGame(mode, NUM, settingsNum, itemsNum);
    }
}
