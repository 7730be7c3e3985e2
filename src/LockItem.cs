using UnityEngine;

// A lock on an item button: while isLocked, the item's click (SelectLizun, Make) shows the lock's
// dialog instead. Unlocked is saved under "LockItem_<itemIndex>", or "LockItem_Global" for the global lock.
public class LockItem : MonoBehaviour
{
    public RewardedVideoController RVC;
    public TypeOfLock typeLock = TypeOfLock.Shop;
    public int price = 100;
    public int itemIndex;
    public bool lockOnStart = true;
    public bool useGlobalLock;

    [Header("UI")]
    public GameObject lockUI;
    public bool isLocked;

    string PrefKey()
    {
        return useGlobalLock ? "LockItem_Global" : "LockItem_" + itemIndex;
    }

    public virtual void InitLockItem()
    {
        RVC = RewardedVideoController.Instance;

        isLocked = lockOnStart && PlayerPrefs.GetInt(PrefKey(), 0) == 0;
        lockUI.SetActive(isLocked);
    }

    public virtual void ShowLockDialog()
    {
        RVC.SetLockItem(this);

        if (typeLock == TypeOfLock.Simple)
            RVC.ShowSimpleLockDialog();
        else if (typeLock == TypeOfLock.Shop)
            RVC.ShowShopLockDialog();
    }

    public void Unlock()
    {
        isLocked = false;
        lockUI.SetActive(false);
        PlayerPrefs.SetInt(PrefKey(), 1);
    }
}
