using UnityEngine;

// Fills a maker tab's item buttons (this object's children, in the order of itemsInfo) only when
// the tab opens, as Optim_Par does for the slime menus.
public class Optim_Make : MonoBehaviour
{
    public OptimItemInfo_Make[] itemsInfo;

    public void Load()
    {
        for (int i = 0; i < itemsInfo.Length; i++)
        {
            Transform item = transform.GetChild(i);
            if (!Optim_Par.InitItem(item, itemsInfo[i]))
                continue;

            Make make = item.GetComponent<Make>();
            make.type = itemsInfo[i].type;
            make.NUM = itemsInfo[i].NUM;
            make.settingsNum = itemsInfo[i].settingsNum;
        }
    }
}
