using UnityEngine;

/// <summary>
/// A lock on an item button. Its item component (SelectLizun, Make) asks isLocked on a click and
/// calls ShowLockDialog instead of its own action while it is set. The unlocked state is saved under
/// "LockItem_&lt;itemIndex&gt;", or under "LockItem_Global" for items sharing the global lock.
/// </summary>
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
        if (RVC == null) RVC = RewardedVideoController.Instance;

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
