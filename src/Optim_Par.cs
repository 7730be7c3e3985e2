using UnityEngine;

// Fills an inner tab's item buttons (this object's children, in the order of itemsInfo) only when
// the tab opens, so that the sprites are not loaded before they are needed.
public class Optim_Par : MonoBehaviour
{
    public OptimItemInfo_Select[] itemsInfo;

    public void LoadCor()
    {
        for (int i = 0; i < itemsInfo.Length; i++)
        {
            Transform item = transform.GetChild(i);
            if (!InitItem(item, itemsInfo[i]))
                continue;

            SelectLizun sl = item.GetComponent<SelectLizun>();
            sl.NUM = itemsInfo[i].NUM;
            sl.settingsNum = itemsInfo[i].settingsNum;
            sl.mode = itemsInfo[i].mode;
            sl.itemsNum = itemsInfo[i].itemsNum;
        }
    }

    // The shared part of an item (also for Optim_Make): shown or hidden, its sprite, its lock.
    // False for a hidden item.
    public static bool InitItem(Transform item, OptimItemInfo_Par info)
    {
        item.gameObject.SetActive(info.IsEnableItem);
        if (!info.IsEnableItem)
            return false;

        item.GetComponent<UI2DSprite>().sprite2D = ResourcesLoader.LoadSprite(info.customPath + info.nameSprite);

        LockItem li = item.GetComponent<LockItem>();
        if (li != null)
        {
            li.typeLock = info.typeLock;
            li.itemIndex = info.itemIndex;
            // An item without a lock is never locked.
            li.lockOnStart = info.IsEnableLockItem && info.lockOnStart;
            li.price = info.price;
            li.useGlobalLock = info.useGlobalLock;
            Pet.CustomCurrencyLI ccli = li as Pet.CustomCurrencyLI;
            if (ccli != null)
                ccli.currencyType = info.currencyType;
            li.InitLockItem();
        }
        return true;
    }
}
