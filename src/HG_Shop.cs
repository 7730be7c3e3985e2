using UnityEngine;

// The glass game's shop: pages of glass skins, drop colours and line colours, the choices kept
// in PlayerPrefs and applied again on start.
public class HG_Shop : MonoBehaviour {

    public static HG_Shop Instance;

    [Header("Pages")]
    public GameObject shopWindow;
    public GameObject[] pages;
    public HG_Shop_Tab[] tabs;

    [Header("Items")]
    public HG_SelectItem[] items;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // The saved choices, applied and marked; it must start once the game's objects are awake.
        SelectItem(HG_SelectItem_Type.GlassSkin, PlayerPrefs.GetInt("HG_Glass_Skin", 0));
        SelectItem(HG_SelectItem_Type.ColorDrop, PlayerPrefs.GetInt("HG_Shop_ColorDrop", 0));
        SelectItem(HG_SelectItem_Type.ColorLine, PlayerPrefs.GetInt("HG_Shop_ColorLine", 0));
    }

    public void OpenShop(int page)
    {
        shopWindow.SetActive(true);

        for (int i = 0; i < pages.Length; i++)
        {
            pages[i].SetActive(i == page);
            tabs[i].TabSetActive(i == page);
        }
    }

    public void CloseShop()
    {
        shopWindow.SetActive(false);
    }

    public void SelectItem(HG_SelectItem_Type type, int index)
    {
        switch (type)
        {
            case HG_SelectItem_Type.GlassSkin:
                HG_Controller.Instance.glass.SetSkin(index);
                HG_Controller.Instance.glass2.SetSkin(index);
                break;
            case HG_SelectItem_Type.ColorDrop:
                HG_WaterController.Instance.SetColor(index);
                PlayerPrefs.SetInt("HG_Shop_ColorDrop", index);
                break;
            case HG_SelectItem_Type.ColorLine:
                PlayerPrefs.SetInt("HG_Shop_ColorLine", index);
                break;
        }

        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].itemType != type)
                continue;

            items[i].SetIsSelected(items[i].itemIndex == index);

            // A line colour item carries its colour.
            if (type == HG_SelectItem_Type.ColorLine && items[i].itemIndex == index)
                HG_Draw.Instance.lineColor = items[i].color;
        }
    }
}
