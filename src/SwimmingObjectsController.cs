using UnityEngine;
using System.Collections.Generic;

// The items that swim in the slime (a sprite of the 2D list on item2dPrefab, or a prefab of the
// 3D list) and the coins and crystals that appear in it: children of this object (itself a child of
// the slime), at random places within spawnArea (a local box centred on it).
public class SwimmingObjectsController : MonoBehaviour
{
    public static SwimmingObjectsController Instance;

    [Header("2d Items")]
    public GameObject item2dPrefab;
    public Sprite[] items2d;
    // Indexes of the 2D items that are "new mini items": 300 at a time, each in a random colour.
    public int[] newMiniItems;
    public Color[] randomColors;

    [Header("3d Items")]
    public GameObject[] items3d;
    public Sprite[] items3dIcons;

    [Header("Coin & Crystal")]
    public GameObject coinPrefab;
    public GameObject crystalPrefab;

    [Header("Spawn")]
    public Vector3 spawnArea = new Vector3(2f, 2f, 0.2f);

    public bool selectedIs2d = true;
    public int selectedItem;

    List<GameObject> items = new List<GameObject>();

    void Awake()
    {
        Instance = this;
    }

    public void SetItem(int index, bool is2d = true)
    {
        selectedItem = index;
        selectedIs2d = is2d;
        ClearItems();
    }

    // Under the slime, which ShowSelect hides when its game is left: the next slime starts with no items.
    void OnDisable()
    {
        ClearItems();
    }

    void ClearItems()
    {
        foreach (GameObject item in items)
            Destroy(item);
        items.Clear();
    }

    public void CreateObjects(int count)
    {
        for (int i = 0; i < count; i++)
        {
            if (selectedIs2d)
            {
                SpriteRenderer sr = Spawn(item2dPrefab).GetComponent<SpriteRenderer>();
                sr.sprite = items2d[selectedItem];
                if (IsNewMiniItems(selectedItem))
                    sr.color = randomColors[Random.Range(0, randomColors.Length)];
                items.Add(sr.gameObject);
            }
            else
            {
                items.Add(Spawn(items3d[selectedItem]));
            }
        }
    }

    public int GetCountItems()
    {
        return items.Count;
    }

    // Only 2D items are mini items; -1 (none) and 3D codes are in no list.
    public bool IsNewMiniItems(int index, bool is2d = true)
    {
        return is2d && System.Array.IndexOf(newMiniItems, index) >= 0;
    }

    public Sprite Get2dSprite(int index)
    {
        return items2d[index];
    }

    public Sprite Get3dSprite(int index)
    {
        return items3dIcons[index];
    }

    public void GenerateCoin()
    {
        Destroy(Spawn(coinPrefab), ARGame.Instance.timeDestroyCoin);
    }

    public void GenerateCrystal()
    {
        Destroy(Spawn(crystalPrefab), ARGame.Instance.timeDestroyCrystal);
    }

    GameObject Spawn(GameObject prefab)
    {
        GameObject obj = Instantiate(prefab, transform);
        obj.transform.localPosition = new Vector3(Random.Range(-0.5f, 0.5f) * spawnArea.x,
            Random.Range(-0.5f, 0.5f) * spawnArea.y, Random.Range(-0.5f, 0.5f) * spawnArea.z);
        return obj;
    }
}
