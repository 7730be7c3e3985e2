/*
 * Switches the app between a selection UI and a game container, and sets up the active game item
 * for a chosen mode before gameplay opens. Start reopens the panel stored under PlayerPrefs
 * "LastSelect" and restores each InnerTabs group's last inner tab. A panel button calls a
 * LoadGame_ModeN wrapper or the LoadGame overload; these set the material, SlimeSettings and
 * swimming objects, then call the parameterless LoadGame, which opens ARGame and swaps the
 * containers. Shared state is the static Instance, itemIndex and the PlayerPrefs keys
 * "LastSelect", "mode" and "InnerTab_<name>_lastIndex". InnerTabs and InnerTab group tab objects
 * and sprites, and context-menu helpers copy material names into string arrays for loading by
 * path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ARSelect : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; with more than one ARSelect in the scene, the last one to wake is the one
    /// kept.
    /// </summary>
    public static ARSelect Instance;
    public GameObject selectContainer;
    public GameObject gameContainer;
    /// <summary>
    /// For modes 1 and 10 this packs tab and material as tab*100 + material; the Mode3/4/5 wrappers
    /// pass -1.
    /// </summary>
    public int itemIndex;

    [Header("Selects")]
    public GameObject select_1;
    public GameObject select_3;
    public GameObject select_4;
    public GameObject select_5;
    public GameObject select_10;
    public GameObject selectContainer_3;
    public GameObject gamesSelectContainer_9;

    [Header("Mode_1")]
    public InnerTabs[] innerTabsSettings;

    [Header("Mode_3")]
    public Material material_Lizun_mode_3;
    public Transform meshCenter;
    public UI2DSprite btnDrawUI;
    public GameObject mode3_simpleColors;
    public GameObject mode3_mixingGame;

    [Header("Mode_4")]
    public GameObject selectBackGround;
    public GameObject makerContainer;
    public GameObject[] offObjectsInMaker;
    /// <summary>
    /// Read only by Set_MaterialsNames_Mode_4 and emptied by Set_DeleteMaterials_Mode_4;
    /// GetMaterialLizunWhiteMode4 loads by name, not from this array.
    /// </summary>
    public Material[] materials_Lizun_White_mode_4;
    /// <summary>
    /// Concatenated directly with a name from materialsNames_WhiteMode4, so it must carry its own
    /// trailing separator.
    /// </summary>
    public string resourcePath_mode_4_Materials;
    public string[] materialsNames_WhiteMode4;
    public Sprite[] sprites_Lizun_White_mode_4;
    public string resourcePath_mode_4_Sprites;
    public string[] spritesNames_WhiteMode4;
    [Header("Mode_4_")]
    public GameObject select4_board;
    public Transform boards_parent;
    public GameObject select4_shadow;
    public Transform shadows_parent;

    [Header("TabsModes")]
    public GameObject tabsParent;
    /// <summary>
    /// Show/Open methods use fixed indices 0, 2, 3, 4, 8 and 9, so the array needs at least ten
    /// entries.
    /// </summary>
    public TabMode[] tabs;

    [Header("Mode_5_Photo")]
    public Material slimePhotoMaterial;
    public GameObject btnTakePhoto;
    /// <summary>
    /// Written by LoadGame_Mode5; when true and the window exists, the texture-change window is
    /// shown.
    /// </summary>
    public bool isCanChangeTextureInSettings;
    public GameObject windowChangeTextureInSettings;

    [Header("Mode_6")]
    public Material[] material_Lizun_mode_6;
    public string resourceMaterialPath_mode_6;
    public string[] materialNames_Lizun_mode_6;

    public AudioClip[] ambientSounds;
    public AudioSource ambientAudioSource;
    public GameObject btnAmbientMusicUI;

    [Header("GameUIGrids")]
    public UIGrid[] gridsUI;

    [Header("Other")]
    public GameObject btnSlimeSound;



    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Values come from ShowSelect_01 (1), OpenSelectContainer_Mode3 (3), ShowSelect_04 (4),
        // OpenSelectContainer (9) and ShowSelect_10 (10); a missing key or any other value opens
        // panel 1.
        switch (PlayerPrefs.GetInt("LastSelect", 1))
        {
            case 1: ShowSelect_01(); break;
            case 3: OpenSelectContainer_Mode3(); break;
            case 4: ShowSelect_04(); break;
            case 9: OpenSelectContainer(); break;
            case 10: ShowSelect_10(); break;
            default: ShowSelect_01(); break;
        }

        // StartCoroutine runs the body up to its first yield at once, so InitTabs executes during
        // Start, after the panel above is chosen.
        StartCoroutine(InitTabs_Cor());
    }

    IEnumerator InitTabs_Cor()
    {
        InitTabs();
        yield return new WaitForEndOfFrame();
    }

    void InitTabs()
    {
        // Each group reopens its remembered inner tab; see InnerTabs.Init.
        for (int i = 0; i < innerTabsSettings.Length; i++)
        {
            innerTabsSettings[i].Init();
        }
    }

    /// <summary>
    /// Puts the UI in selection state and hides the game, including the active item. It also turns
    /// every top-level tab off, so callers follow with CloseSelects and then enable one panel and
    /// one tab. It re-enables the objects OpenMaker hid.
    /// </summary>
    public void ShowSelect()
    {
        selectContainer.SetActive(true);
        selectBackGround.SetActive(true);
        RewardedVideoController.Instance.currencyLabel.transform.parent.gameObject.SetActive(true);
        for (int i = 0; i < offObjectsInMaker.Length; i++)
            offObjectsInMaker[i].SetActive(true);
        gameContainer.SetActive(false);
        ARGame.Instance.activeGameItem.SetActive(false);

        tabsParent.SetActive(true);
        for (int i = 0; i < tabs.Length; i++)
            tabs[i].TabSetActive(false);
    }

    public void ShowGame()
    {
        selectContainer.SetActive(false);
        CloseSelects();
        gameContainer.SetActive(true);
    }

    /// <summary>
    /// Turns off every selection panel, including the maker container, so that a caller can then
    /// enable exactly one.
    /// </summary>
    public void CloseSelects()
    {
        select_1.SetActive(false);
        select_3.SetActive(false);
        select_4.SetActive(false);
        select_5.SetActive(false);
        makerContainer.SetActive(false);
        select_10.SetActive(false);
        selectContainer_3.SetActive(false);
        gamesSelectContainer_9.SetActive(false);
    }

    public void ShowSelect_01()
    {
        ShowSelect();
        CloseSelects();
        select_1.SetActive(true);
        tabs[0].TabSetActive(true);
        PlayerPrefs.SetInt("LastSelect", 1);
    }

    public void ShowSelect_03_JustDraw()
    {
        ShowSelect_03(false);
    }

    public void ShowSelect_03_MixingColors()
    {
        ShowSelect_03(true);
    }

    /// <summary>
    /// Loads mode 3 first; LoadGame ends in ShowGame, whose CloseSelects turns select_3 off. That
    /// is why select_3 and tab 2 are re-enabled after the load, not before.
    /// </summary>
    private void ShowSelect_03(bool isMixingGame)
    {
        LoadGame_Mode3(isMixingGame);
        selectContainer.SetActive(false);
        CloseSelects();
        select_3.SetActive(true);
        tabs[2].TabSetActive(true);

        // The mixing game is handed to PainterGame; plain drawing starts from a cleared white
        // texture.
        if (isMixingGame)
            PainterGame.Instance.OpenMixingGame();
        else PictureManager.Instance.ClearMainTexture_White();
    }

    /// <summary>
    /// Toggles the drawing panel and its tab sprite. Closing adds an achievement level when
    /// AchieveManager exists. Opening sends "SetCanDraw" with 2 by message, so PainterGame needs a
    /// method of that name.
    /// </summary>
    public void BtnDrawing()
    {
        if (select_3.activeSelf)
        {
            select_3.SetActive(false);
            btnDrawUI.GetComponent<Tab>().TabSetActive(false);
            if (AchieveManager.Instance != null)
                AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.DrawOnSlime);
        }
        else
        {
            select_3.SetActive(true);
            btnDrawUI.GetComponent<Tab>().TabSetActive(true);
            PainterGame.Instance.SendMessage("SetCanDraw", 2);
        }
    }

    public void ShowSelect_04()
    {
        // Returns early when the panel is already open, so repeated taps do not reload user
        // slimes.
        if (select_4.activeSelf)
            return;
        ShowSelect();
        CloseSelects();
        select_4.SetActive(true);
        tabs[3].TabSetActive(true);
        SlimeMaker.Instance.LoadUserSlimes();
        PlayerPrefs.SetInt("LastSelect", 4);
    }

    public void ShowSelect_05()
    {
        ShowSelect();
        CloseSelects();
        select_5.SetActive(true);
        tabs[4].TabSetActive(true);

        // Re-hides the currency label that ShowSelect just showed. No LastSelect is saved here, so
        // a restart never reopens this panel.
        RewardedVideoController.Instance.currencyLabel.transform.parent.gameObject.SetActive(false);
    }

    public void OpenSelectContainer()
    {
        ShowSelect();
        CloseSelects();
        gamesSelectContainer_9.SetActive(true);
        tabs[8].TabSetActive(true);
        PlayerPrefs.SetInt("LastSelect", 9);
    }

    public void OpenSelectContainer_Mode3()
    {
        ShowSelect();
        CloseSelects();
        selectContainer_3.SetActive(true);
        tabs[2].TabSetActive(true);
        PlayerPrefs.SetInt("LastSelect", 3);
    }

    public void ShowSelect_10()
    {
        ShowSelect();
        CloseSelects();
        select_10.SetActive(true);
        tabs[9].TabSetActive(true);
        PlayerPrefs.SetInt("LastSelect", 10);
    }

    /// <summary>
    /// Enters the maker: hides the selects, the tab bar and offObjectsInMaker, which ShowSelect
    /// re-enables later. It then sets Camera.main's field of view to ARGame's mode4FOV before
    /// SlimeMaker builds the slime.
    /// </summary>
    public void OpenMaker()
    {
        CloseSelects();
        tabsParent.SetActive(false);
        for (int i = 0; i < offObjectsInMaker.Length; i++)
            offObjectsInMaker[i].SetActive(false);
        makerContainer.SetActive(true);

        Camera.main.fieldOfView = ARGame.Instance.mode4FOV;

        SlimeMaker.Instance.BtnMakeSlime();
    }

    /// <summary>
    /// Final step of every load path: opens ARGame, swaps to the game container and switches the
    /// time counter type when one exists.
    /// </summary>
    public void LoadGame()
    {
        ARGame.Instance.Open();
        ShowGame();

        if (TimeCounter.Instance != null)
            TimeCounter.Instance.ChangeType(TimeCounterType.InSlimeGame);
    }

    /// <summary>
    /// Order: reset the mode buttons and background, apply the mode's material and settings, spawn
    /// the swimming items, re-enable the UI grids, then call the parameterless LoadGame. _itemsNum
    /// -1 means no swimming items.
    /// </summary>
    public void LoadGame(int _mode, int _itemIndex, int _settingsNum, int _itemsNum = -1)
    {
        ARGame.Instance.mode = _mode;
        PlayerPrefs.SetInt("mode", _mode);
        itemIndex = _itemIndex;
        // Cleared on every load, so the cutting flag is never left over from an earlier game; the
        // active item must carry a MeshDeformer.
        ARGame.Instance.activeGameItem.GetComponent<MeshDeformer>().isCutting = false;
        ARGame.Instance.btnChangeColor.SetActive(false);
        btnDrawUI.gameObject.SetActive(false);
        btnAmbientMusicUI.SetActive(false);

        Camera.main.backgroundColor = Color.white;
        btnTakePhoto.SetActive(false);

        switch (_mode)
        {
            case 1:
                // Example: itemIndex 512 gives tabNum 5 and materialNum 12.
                int tabNum = Mathf.FloorToInt(itemIndex / 100f);
                int materialNum = itemIndex % 100;
                // The path is resourceSpritesPath + materialsName, so the names must have been
                // filled by Set_MaterialsNames_InnerTabs.
                ARGame.Instance.activeGameItem.GetComponent<SkinnedMeshRenderer>().material = ResourcesLoader.LoadMaterial(innerTabsSettings[_mode].innerTab[tabNum].resourceSpritesPath + innerTabsSettings[_mode].innerTab[tabNum].materialsName[materialNum]);
                SlimeSettings.Instance.SetSettings(_settingsNum);

                if (tabNum == 0)//mode_1_inner_1_colored
                    ARGame.Instance.btnChangeColor.SetActive(true);
                if (tabNum == 5)//mode_1_inner_5_lava
                    ARGame.Instance.activeGameItem.AddComponent<Lava>();
                break;
            case 2:
                break;
            case 3:
                ARGame.Instance.activeGameItem.GetComponent<SkinnedMeshRenderer>().material = Instance.material_Lizun_mode_3;
                SlimeSettings.Instance.SetSettings(59);
                // Stretches the mesh to the screen aspect: on a 1920x1080 screen x is 1.28*1.777,
                // about 2.276, and y is 1.28.
                MeshDeformer.Instance.transform.localScale = new Vector3(1.28f * ((float)Screen.width / (float)Screen.height), 1.28f, 1f);

                // SetParent keeps world positions by default, so the mesh is briefly parented
                // under meshCenter and moved with it when meshCenter's x and y are zeroed, keeping
                // z. The original hierarchy is then restored. Net effect: the mesh shifts so that
                // meshCenter sits at x=0, y=0 in the mesh's parent space.
                meshCenter.SetParent(MeshDeformer.Instance.transform.parent);
                MeshDeformer.Instance.transform.SetParent(meshCenter);
                meshCenter.transform.localPosition = new Vector3(0f, 0f, meshCenter.transform.localPosition.z);
                MeshDeformer.Instance.transform.SetParent(meshCenter.parent);
                meshCenter.SetParent(MeshDeformer.Instance.transform);

                // Swimming objects follow the re-centred mesh.
                SwimmingObjectsController.Instance.transform.position = MeshDeformer.Instance.transform.position;
                btnDrawUI.gameObject.SetActive(true);
                break;
            case 4:
                break;
            case 5:
                btnTakePhoto.SetActive(true);
                SlimeSettings.Instance.SetSettings(0);
                break;
            case 6:
                ARGame.Instance.activeGameItem.GetComponent<SkinnedMeshRenderer>().material = ResourcesLoader.LoadMaterial(resourceMaterialPath_mode_6 + materialNames_Lizun_mode_6[itemIndex]);
                SlimeSettings.Instance.SetSettings(_settingsNum);
                break;
            case 10:
                tabNum = Mathf.FloorToInt(itemIndex / 100f);
                materialNum = itemIndex % 100;
                ARGame.Instance.activeGameItem.GetComponent<SkinnedMeshRenderer>().material = ResourcesLoader.LoadMaterial(Instance.innerTabsSettings[2].innerTab[tabNum].resourceSpritesPath + Instance.innerTabsSettings[2].innerTab[tabNum].materialsName[materialNum]);
                SlimeSettings.Instance.SetSettings(_settingsNum);
                break;

        }

        // Below 100 the code is a 2D item; new mini items spawn 300 copies, others spawn
        // countSpawnItems2d. From 100 up it is a 3D item, passed with false: 103 becomes item 3
        // with countSpawnItems3d copies.
        if (_itemsNum != -1)
        {
            if (_itemsNum < 100)
            {
                if (!SwimmingObjectsController.Instance.IsNewMiniItems(_itemsNum))
                {
                    SwimmingObjectsController.Instance.SetItem(_itemsNum);
                    SwimmingObjectsController.Instance.CreateObjects(SlimeMaker.Instance.countSpawnItems2d);
                }
                else
                {
                    SwimmingObjectsController.Instance.SetItem(_itemsNum);
                    SwimmingObjectsController.Instance.CreateObjects(300);
                }
            }
            else
            {
                SwimmingObjectsController.Instance.SetItem(_itemsNum - 100, false);
                SwimmingObjectsController.Instance.CreateObjects(SlimeMaker.Instance.countSpawnItems3d);
            }
        }

        foreach (UIGrid curGrid in gridsUI)
            curGrid.enabled = true;

        Instance.itemIndex = itemIndex;
        Instance.LoadGame();
    }

    /// <summary>
    /// Passes -1 and 0, but the mode 3 branch ignores both and uses material_Lizun_mode_3 with
    /// settings 59. The draw button, which that branch turns on, is hidden again for the mixing
    /// game.
    /// </summary>
    public void LoadGame_Mode3(bool isMixingGame)
    {
        LoadGame(3, -1, 0);
        mode3_simpleColors.SetActive(!isMixingGame);
        mode3_mixingGame.SetActive(isMixingGame);
        btnDrawUI.gameObject.SetActive(!isMixingGame);
    }

    /// <summary>
    /// Material and texture are set before LoadGame(5, ...); its mode 5 branch only applies
    /// settings 0 and shows the photo button, so the photo texture stays.
    /// </summary>
    public void LoadGame_Mode5(Texture tex, bool _isCanChangeTextureInSettings = true)
    {
        isCanChangeTextureInSettings = _isCanChangeTextureInSettings;

        // When shown, the window switches the maker to texture tab 2 and re-initialises the lock
        // state of each child in its first UIGrid.
        if (isCanChangeTextureInSettings && windowChangeTextureInSettings != null)
        {
            windowChangeTextureInSettings.SetActive(true);
            SlimeMaker.Instance.ChangeTab_Textures(2);
            Transform parentGrid = windowChangeTextureInSettings.GetComponentInChildren<UIGrid>().transform;
            for (int k = 0; k < parentGrid.childCount; k++)
            {
                LockItem curLI = parentGrid.GetChild(k).GetComponentInChildren<LockItem>();
                if (curLI != null)
                    curLI.InitLockItem();
            }
        }

        ARGame.Instance.activeGameItem.GetComponent<SkinnedMeshRenderer>().material = Instance.slimePhotoMaterial;
        ARGame.Instance.activeGameItem.GetComponent<SkinnedMeshRenderer>().material.mainTexture = tex;

        LoadGame(5, -1, 0);
    }

    /// <summary>
    /// Everything is applied before LoadGame(4, ...), whose mode 4 case does nothing, so these
    /// values stay. A _color below S2_colors.Length tints with a solid colour. Higher values select
    /// a gradient at _color - Length, with a white tint so the texture shows unchanged: with 8
    /// colours, 10 picks gradient 2.
    /// </summary>
    public void LoadGame_Mode4(int _texture, int _color, int _items, int _settings)
    {
        ARGame.Instance.activeGameItem.GetComponent<SkinnedMeshRenderer>().material = GetMaterialLizunWhiteMode4(_texture);
        SlimeSettings.Instance.SetSettings(_settings);
        if (_color < SlimeMaker.Instance.S2_colors.Length)
            ARGame.Instance.activeGameItem.GetComponent<SkinnedMeshRenderer>().material.color = SlimeMaker.Instance.S2_colors[_color];
        else
        {
            ARGame.Instance.activeGameItem.GetComponent<SkinnedMeshRenderer>().material.mainTexture = SlimeMaker.Instance.GetS2Gradient(_color - SlimeMaker.Instance.S2_colors.Length).texture;
            ARGame.Instance.activeGameItem.GetComponent<SkinnedMeshRenderer>().material.color = new Color(1, 1, 1, 1);
        }

        // The material's render mode is forced to Opaque.
        StandardShaderUtils.ChangeRenderMode(ARGame.Instance.activeGameItem.GetComponent<SkinnedMeshRenderer>().material, StandardShaderUtils.BlendMode.Opaque);

        // Same item encoding as in LoadGame; LoadGame is then called with the default -1, so items
        // are not spawned twice.
        if (_items != -1)
        {
            if (_items < 100)
            {
                if (!SwimmingObjectsController.Instance.IsNewMiniItems(_items))
                {
                    SwimmingObjectsController.Instance.SetItem(_items);
                    SwimmingObjectsController.Instance.CreateObjects(SlimeMaker.Instance.countSpawnItems2d);
                }
                else
                {
                    SwimmingObjectsController.Instance.SetItem(_items);
                    SwimmingObjectsController.Instance.CreateObjects(300);
                }
            }
            else
            {
                SwimmingObjectsController.Instance.SetItem(_items - 100, false);
                SwimmingObjectsController.Instance.CreateObjects(SlimeMaker.Instance.countSpawnItems3d);
            }
        }

        LoadGame(4, -1, 0);
    }

    /// <summary>
    /// Opens one inner tab of a group; tabIndex is saved only when it is in range.
    /// </summary>
    public void OpenTab(int _mode, int tabIndex)
    {
        innerTabsSettings[_mode].OpenInnerTab(tabIndex);
    }

    /// <summary>
    /// index must be within materialsNames_WhiteMode4; names are filled by
    /// Set_MaterialsNames_Mode_4.
    /// </summary>
    public Material GetMaterialLizunWhiteMode4(int index)
    {
        return ResourcesLoader.LoadMaterial(resourcePath_mode_4_Materials + materialsNames_WhiteMode4[index]);
    }

    public Sprite GetSpriteLizunWhiteMode4(int index)
    {
        return ResourcesLoader.LoadSprite(resourcePath_mode_4_Sprites + spritesNames_WhiteMode4[index]);
    }

    #region ContextMenu

    /// <summary>
    /// Copies each assigned material's name into a parallel array; null slots leave a null name.
    /// Run this before Set_DeleteMaterials_InnerTabs: once materials is empty, re-running it
    /// produces empty name arrays.
    /// </summary>
    [ContextMenu("Set_MaterialsNames_InnerTabs")]
    public void Set_MaterialsNames_InnerTabs()
    {
        for (int j = 0; j < innerTabsSettings.Length; j++)
        {
            for (int i = 0; i < innerTabsSettings[j].innerTab.Length; i++)
            {
                innerTabsSettings[j].innerTab[i].materialsName = new string[innerTabsSettings[j].innerTab[i].materials.Length];
                for (int k = 0; k < innerTabsSettings[j].innerTab[i].materials.Length; k++)
                {
                    if (innerTabsSettings[j].innerTab[i].materials[k] != null)
                    {
                        innerTabsSettings[j].innerTab[i].materialsName[k] = innerTabsSettings[j].innerTab[i].materials[k].name;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears the direct references; runtime loading then depends on the saved names.
    /// </summary>
    [ContextMenu("Set_DeleteMaterials_InnerTabs")]
    public void Set_DeleteMaterials_InnerTabs()
    {
        for (int j = 0; j < innerTabsSettings.Length; j++)
        {
            for (int i = 0; i < innerTabsSettings[j].innerTab.Length; i++)
            {
                innerTabsSettings[j].innerTab[i].materials = new Material[0];
            }
        }
    }

    /// <summary>
    /// Same name copying for mode 6, which feeds LoadGame's mode 6 branch.
    /// </summary>
    [ContextMenu("Set_MaterialsNames_Mode_6_7_8")]
    public void Set_MaterialsNames_Mode_6_7_8()
    {
        materialNames_Lizun_mode_6 = new string[material_Lizun_mode_6.Length];
        for (int k = 0; k < material_Lizun_mode_6.Length; k++)
        {
            if (material_Lizun_mode_6[k] != null)
            {
                materialNames_Lizun_mode_6[k] = material_Lizun_mode_6[k].name;
            }
        }
    }


    /// <summary>
    /// Fills both mode 4 name arrays, materials and sprites, from their reference arrays.
    /// </summary>
    [ContextMenu("Set_MaterialsNames_Mode_4")]
    public void Set_MaterialsNames_Mode_4()
    {
        materialsNames_WhiteMode4 = new string[materials_Lizun_White_mode_4.Length];
        for (int i = 0; i < materials_Lizun_White_mode_4.Length; i++)
        {
            if (materials_Lizun_White_mode_4[i] != null)
            {
                materialsNames_WhiteMode4[i] = materials_Lizun_White_mode_4[i].name;
            }
        }

        spritesNames_WhiteMode4 = new string[sprites_Lizun_White_mode_4.Length];
        for (int i = 0; i < sprites_Lizun_White_mode_4.Length; i++)
        {
            if (sprites_Lizun_White_mode_4[i] != null)
            {
                spritesNames_WhiteMode4[i] = sprites_Lizun_White_mode_4[i].name;
            }
        }
    }

    [ContextMenu("Set_DeleteMaterials_Mode_4")]
    public void Set_DeleteMaterials_Mode_4()
    {
        materials_Lizun_White_mode_4 = new Material[0];
        sprites_Lizun_White_mode_4 = new Sprite[0];
    }

    [ContextMenu("Set_DeleteMaterials_Mode_6_7_8")]
    public void Set_DeleteMaterials_Mode_6_7_8()
    {
        material_Lizun_mode_6 = new Material[0];
    }


    /// <summary>
    /// Loads every named asset and discards the result, so only ResourcesLoader's own handling of
    /// missing assets shows up. The inner-tab loop is bounded by materials.Length, so after
    /// Set_DeleteMaterials_InnerTabs it loads no inner-tab names.
    /// </summary>
    [ContextMenu("CheckAllMaterials")]
    public void CheckAllMaterials()
    {
        for (int i = 0; i < materialsNames_WhiteMode4.Length; i++)
        {
            ResourcesLoader.LoadMaterial(resourcePath_mode_4_Materials + materialsNames_WhiteMode4[i]);
        }

        for (int i = 0; i < spritesNames_WhiteMode4.Length; i++)
        {
            ResourcesLoader.LoadSprite(resourcePath_mode_4_Sprites + spritesNames_WhiteMode4[i]);
        }

        for (int i = 0; i < materialNames_Lizun_mode_6.Length; i++)
        {
            ResourcesLoader.LoadMaterial(resourceMaterialPath_mode_6 + materialNames_Lizun_mode_6[i]);
        }

        for (int i = 0; i < innerTabsSettings.Length; i++)
        {
            for (int j = 0; j < innerTabsSettings[i].innerTab.Length; j++)
            {
                for (int k = 0; k < innerTabsSettings[i].innerTab[j].materials.Length; k++)
                {
                    ResourcesLoader.LoadMaterial(innerTabsSettings[i].innerTab[j].resourceSpritesPath + innerTabsSettings[i].innerTab[j].materialsName[k]);
                }
            }
        }


    }
    #endregion
}


/// <summary>
/// One group of inner tabs whose open index is remembered in PlayerPrefs under the group's name, so
/// group names must be distinct.
/// </summary>
[System.Serializable]
public class InnerTabs
{
    public string name;
    public InnerTab[] innerTab;
    /// <summary>
    /// If the saved index is in range and that tab has no optimSelectInfo, it falls back to tab 0;
    /// otherwise it opens the saved index. With 3 tabs and a saved 5, OpenInnerTab closes all tabs
    /// and opens none.
    /// </summary>
    public void Init()
    {
        if (innerTab.Length == 0)
            return;

        int oldInnerTab = PlayerPrefs.GetInt("InnerTab_" + name + "_lastIndex", 0);

        if (oldInnerTab < innerTab.Length)
        {
            if (innerTab[oldInnerTab].optimSelectInfo == null)
            {
                OpenInnerTab(0);
                return;
            }
        }
        OpenInnerTab(oldInnerTab);
    }

    /// <summary>
    /// Closes every tab first, so at most one stays active; only an in-range index is opened and
    /// saved.
    /// </summary>
    public void OpenInnerTab(int tabIndex)
    {
        for (int i = 0; i < innerTab.Length; i++)
        {
            innerTab[i].TabSetActive(false);
        }

        if (tabIndex < innerTab.Length)
        {
            innerTab[tabIndex].TabSetActive(true);

            PlayerPrefs.SetInt("InnerTab_" + name + "_lastIndex", tabIndex);
        }
    }
}
[System.Serializable]
public class InnerTab
{
    public string name;
    [Header("Active")]
    public bool isTabActive;
    public GameObject[] tabGameObjects;
    public Optim_Par optimSelectInfo;
    [Header("Materials")]
    public Material[] materials;
    public string resourceSpritesPath;
    public string[] materialsName;
    [Header("TabSprite")]
    public UI2DSprite ui2dSpriteTab;
    public Sprite spriteOn;
    public Sprite spriteOff;
    /// <summary>
    /// Activating also starts optimSelectInfo.LoadCor when it is set. The button's normalSprite2D
    /// is swapped too, so the button shows the same on/off sprite as ui2dSpriteTab in its normal
    /// state.
    /// </summary>
    public void TabSetActive(bool _isActive)
    {
        isTabActive = _isActive;
        for (int i = 0; i < tabGameObjects.Length; i++)
            tabGameObjects[i].SetActive(isTabActive);

        if (isTabActive && optimSelectInfo != null)
            optimSelectInfo.LoadCor();

        if (ui2dSpriteTab != null)
        {
            ui2dSpriteTab.sprite2D = _isActive ? spriteOn : spriteOff;
            if (ui2dSpriteTab.GetComponent<UIButton>() != null)
            {
                ui2dSpriteTab.GetComponent<UIButton>().normalSprite2D = _isActive ? spriteOn : spriteOff;
            }
        }
    }
}
