// Menu 4 and the slime maker with my slimes, painting and colour mixing (mode 3), the photo slime (mode 5), the piano preset.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    // The maker's textures (texture tab, preset): texture n is material and sprite "White_n" in Resources.
    static readonly (int tab, int preset)[] MakerTextures = { (0, 0), (0, 1), (1, 2), (1, 3), (2, 0) };
    /// <summary>
    /// Yellow is pure (1, 1, 0), unlike Unity's Color.yellow. Green and Blue equal Color.green and
    /// Color.blue but are named here beside it.
    /// </summary>
    static readonly Color Green = new Color(0, 1, 0), Blue = new Color(0, 0, 1), Yellow = new Color(1, 1, 0);
    /// <summary>
    /// The order sets each colour's NUM: red 0, green 1, blue 2, yellow 3. The gradients are
    /// numbered on from 4.
    /// </summary>
    static readonly Color[] MakerColors = { Color.red, Green, Blue, Yellow };
    static readonly string[] MakerGradients = { "Gradient_Rainbow", "Gradient_Sunset" };
    /// <summary>
    /// BuildPhotoPiano uses this as an index into SlimeSettings.settings, so that list needs at
    /// least five entries.
    /// </summary>
    public const int PianoPreset = 4;
    /// <summary>
    /// Each prefix is used both where resources are registered and where it is handed to select or
    /// maker, so the two stay in step.
    /// </summary>
    const string Mode4Materials = "Mode4/Materials/", Mode4Sprites = "Mode4/Sprites/", MakerIcons = "Maker/Icons/", MakerGradientPath = "Maker/Gradients/";

    /// <summary>
    /// For each of the five textures, registers a material and a sprite named White_0 to White_4
    /// under the Mode4 paths. It also registers one sprite per gradient under Maker/Gradients/ and
    /// five item icons under Maker/Icons/.
    /// </summary>
    static partial void RegisterMakerResources()
    {
        for (int i = 0; i < MakerTextures.Length; i++)
        {
            EngineHost.RegisterResource(Mode4Materials + "White_" + i, Mat("White_" + i));
            EngineHost.RegisterResource(Mode4Sprites + "White_" + i, BlankSprite("White_" + i));
        }
        foreach (string g in MakerGradients) EngineHost.RegisterResource(MakerGradientPath + g, BlankSprite(g));
        foreach (string icon in new[] { "Texture", "Color", "Item2d", "Item3d", "None" }) EngineHost.RegisterResource(MakerIcons + icon, BlankSprite(icon));
    }

    /// <summary>
    /// Builds menu 4 and the slime maker inside the select container, so select has to exist first.
    /// Every container ends inactive.
    /// </summary>
    static partial void BuildMaker()
    {
        SlimeMaker maker = Add<SlimeMaker>("SlimeMaker");
        maker.S2_colors = MakerColors;
        maker.resourceSpritesPath_S2_gradients = MakerGradientPath;
        maker.S2_gradientsNames = MakerGradients;
        // S2_gradients starts as an empty array, while the gradients are given by their path and
        // names.
        maker.S2_gradients = new Sprite[0];
        maker.countSpawnItems2d = 20;
        maker.countSpawnItems3d = 5;
        maker.maxUserSlimes = 6;

        Transform menus = select.selectContainer.transform;
        select.selectBackGround = Add<UI2DSprite>("SelectBackground", menus).gameObject;
        // The background is the only object listed in offObjectsInMaker.
        select.offObjectsInMaker = new[] { select.selectBackGround };
        select.resourcePath_mode_4_Materials = Mode4Materials;
        select.resourcePath_mode_4_Sprites = Mode4Sprites;
        select.materialsNames_WhiteMode4 = new string[MakerTextures.Length];
        for (int i = 0; i < MakerTextures.Length; i++) select.materialsNames_WhiteMode4[i] = "White_" + i;
        // Both fields share one array, so the sprite names are the material names, White_0 to
        // White_4.
        select.spritesNames_WhiteMode4 = select.materialsNames_WhiteMode4;

        // Menu 4: the cups (the "make new" cup, then my slimes) over their boards and shadows, and the sale dialog.
        Transform menu4 = Add<Transform>("Select_4", menus);
        select.select_4 = menu4.gameObject;
        select.boards_parent = Add<UIGrid>("Boards", menu4).transform;
        select.shadows_parent = Add<UIGrid>("Shadows", menu4).transform;
        maker.userSlimesParent = Add<UIGrid>("UserSlimes", menu4).transform;
        // The board, the shadow and the make-new cup are built with no parent and made prefabs.
        // The cup's click calls OpenMaker on select.
        select.select4_board = EngineHost.MakePrefab(Add<UI2DSprite>("Board").gameObject);
        select.select4_shadow = EngineHost.MakePrefab(Add<UI2DSprite>("Shadow").gameObject);
        maker.cupSlime_MakeNew_prefab = EngineHost.MakePrefab(Button("MakeNewCup", null, select, "OpenMaker").gameObject);
        maker.cupSlime_prefab = UserSlimeCup();
        maker.sellWindow = Add<UI2DSprite>("SellWindow", menu4).gameObject;
        maker.sellCostLabelUI = Add<UILabel>("SellCostLabel", maker.sellWindow.transform);
        Button("BtnSellYes", maker.sellWindow.transform, maker, "BtnSell_Yes");
        Button("BtnSellNo", maker.sellWindow.transform, maker, "BtnSell_No");
        // The sale dialog and menu 4 are hidden once they are built.
        maker.sellWindow.SetActive(false);
        menu4.gameObject.SetActive(false);

        // The maker: three stages of tabs with item pages, the progress bar and the play button.
        Transform makerUI = Add<Transform>("Maker", menus);
        select.makerContainer = makerUI.gameObject;
        maker.globalContainer = Add<Transform>("MakerStages", makerUI).gameObject;
        maker.S1_container = Add<Transform>("S1_Textures", maker.globalContainer.transform).gameObject;
        maker.S2_container = Add<Transform>("S2_Colors", maker.globalContainer.transform).gameObject;
        maker.S3_container = Add<Transform>("S3_Items", maker.globalContainer.transform).gameObject;
        // Textures are grouped by tab. The tabs 0, 0, 1, 1, 2 put textures 0 and 1 on tab 0,
        // textures 2 and 3 on tab 1, and texture 4 on tab 2.
        var textures = new List<OptimItemInfo_Make>[3];
        for (int t = 0; t < 3; t++) textures[t] = new List<OptimItemInfo_Make>();
        // Each item carries its preset. Only the last texture, index 4, gets price 40 and so a
        // lock; the others are free.
        for (int i = 0; i < MakerTextures.Length; i++)
            textures[MakerTextures[i].tab].Add(MakeInfo(Mode4_TypeBtn.Texture, i, "Texture", MakerTextures[i].preset, i == MakerTextures.Length - 1 ? 40 : 0));
        maker.tabs_textures = new MakeTab[3];
        // One texture tab is made per group, with indexes 0 to 2.
        for (int t = 0; t < 3; t++) maker.tabs_textures[t] = MakerTab(maker.S1_container.transform, MakeTab.TypeMakeTab.textures, t, textures[t]);
        var colors = new List<OptimItemInfo_Make>();
        for (int i = 0; i < MakerColors.Length; i++) colors.Add(MakeInfo(Mode4_TypeBtn.Color, i, "Color"));
        var gradients = new List<OptimItemInfo_Make>();
        // Gradients are colour buttons too, numbered after the four colours as NUM 4 and 5.
        for (int i = 0; i < MakerGradients.Length; i++) gradients.Add(MakeInfo(Mode4_TypeBtn.Color, MakerColors.Length + i, "Color"));
        // Stage 2 has two tabs: 0 for the plain colours and 1 for the gradients.
        maker.tabs_colors = new[] { MakerTab(maker.S2_container.transform, MakeTab.TypeMakeTab.colors, 0, colors),
            MakerTab(maker.S2_container.transform, MakeTab.TypeMakeTab.colors, 1, gradients) };
        // Stage 3's tab 0 holds the None button (NUM -1) and 2d items 0 and 1. Tab 1 holds 3d item
        // 0.
        maker.tabs_items = new[]
        {
            MakerTab(maker.S3_container.transform, MakeTab.TypeMakeTab.items, 0, new List<OptimItemInfo_Make> {
                MakeInfo(Mode4_TypeBtn.Item_2d, -1, "None"), MakeInfo(Mode4_TypeBtn.Item_2d, 0, "Item2d"), MakeInfo(Mode4_TypeBtn.Item_2d, 1, "Item2d") }),
            MakerTab(maker.S3_container.transform, MakeTab.TypeMakeTab.items, 1, new List<OptimItemInfo_Make> { MakeInfo(Mode4_TypeBtn.Item_3d, 0, "Item3d") }),
        };
        maker.progressBar = Add<UI2DSprite>("MakerProgress", makerUI).gameObject;
        maker.progressBarUI = Add<UI2DSprite>("MakerProgressFill", maker.progressBar.transform);
        maker.btnPlay = Button("BtnPlayMySlime", makerUI, maker, "BtnPlay").gameObject;
        makerUI.gameObject.SetActive(false);
    }

    // A maker item: its button is named Make_<type>_<NUM> (NUM -1: "None"); price > 0 puts a lock on it.
    static OptimItemInfo_Make MakeInfo(Mode4_TypeBtn type, int num, string icon, int preset = 0, int price = 0) => new OptimItemInfo_Make
    {
        IsEnableItem = true, customPath = MakerIcons, nameSprite = icon, type = type, NUM = num, settingsNum = preset,
        IsEnableLockItem = price > 0, price = price, itemIndex = 400 + num, currencyType = Pet.CurrencyType.Default,
    };

    /// <summary>
    /// Builds a tab sprite named MakeTab_&lt;type&gt;_&lt;index&gt; and its page. The page is an
    /// Optim_Make that holds the item infos and has one child per item, and it starts hidden.
    /// </summary>
    static MakeTab MakerTab(Transform stage, MakeTab.TypeMakeTab type, int index, List<OptimItemInfo_Make> items)
    {
        MakeTab tab = Add<UI2DSprite>("MakeTab_" + type + "_" + index, stage).gameObject.AddComponent<MakeTab>();
        tab.type = type;
        tab.tabIndex = index;
        tab.optim_Make = Add<Optim_Make>("MakePage_" + type + "_" + index, stage);
        tab.optim_Make.itemsInfo = items.ToArray();
        tab.container = tab.optim_Make.gameObject;
        foreach (OptimItemInfo_Make info in items)
        {
            // For example, texture NUM 4 becomes Make_Texture_4 and NUM -1 becomes
            // Make_Item_2d_None.
            GameObject item = Add<UI2DSprite>("Make_" + info.type + "_" + (info.NUM < 0 ? "None" : info.NUM.ToString()), tab.optim_Make).gameObject;
            item.AddComponent<Make>();
            // Priced items get a Pet.CustomCurrencyLI whose lockUI is a LockUI child. With the
            // prices above, that is only Make_Texture_4.
            if (info.IsEnableLockItem) item.AddComponent<Pet.CustomCurrencyLI>().lockUI = Add<UI2DSprite>("LockUI", item.transform).gameObject;
        }
        tab.container.SetActive(false);
        return tab;
    }

    // My slime's cup: its click plays the slime, its sell button opens the sale; it fades out once sold.
    static GameObject UserSlimeCup()
    {
        // The cup is a UI2DSprite with a UIButton whose click calls LoadSlime on the cup.
        UserSlime cup = Add<UI2DSprite>("UserSlimeCup").gameObject.AddComponent<UserSlime>();
        EventDelegate.Add(cup.gameObject.AddComponent<UIButton>().onClick, new EventDelegate(cup, "LoadSlime"));
        cup.spriteUI = Add<UI2DSprite>("SlimeSprite", cup);
        cup.gradientSpriteUI = Add<UI2DSprite>("GradientSprite", cup);
        // There are three item icon slots, ItemIcon_0 to ItemIcon_2.
        cup.itemsUI = new UI2DSprite[3];
        for (int i = 0; i < 3; i++) cup.itemsUI[i] = Add<UI2DSprite>("ItemIcon_" + i, cup);
        cup.tweenSell = cup.gameObject.AddComponent<TweenAlpha>();
        // Its sell tween ends at alpha 0.3 and waits disabled.
        cup.tweenSell.to = 0.3f;
        cup.tweenSell.enabled = false;
        // The sell button sits inside the cup and calls the cup's own BtnSell.
        Button("BtnSellSlime", cup, cup, "BtnSell");
        return EngineHost.MakePrefab(cup.gameObject);
    }

    // Menu 3 (just draw, mixing colours) and its draw panel over the game, the paintable picture.
    static partial void BuildPainting()
    {
        Add<PictureManager>("PictureManager");
        Add<PainterGame>("PainterGame");
        select.material_Lizun_mode_3 = Mat("Lizun_mode_3");
        // The mode 3 material gets a 64 by 64 texture named Picture.
        select.material_Lizun_mode_3.mainTexture = new Texture2D(64, 64) { name = "Picture" };
        // meshCenter hangs under game.activeGameItem, so game has to be built before this runs.
        select.meshCenter = Add<Transform>("MeshCenter", game.activeGameItem.transform);
        // LoadGame(3) centres the slime on its parent (through meshCenter), so the parent lies where the slime does.
        game.transform.position = SlimePlace;

        Transform menu3 = Add<Transform>("Select_3_Menu", select.selectContainer.transform);
        select.selectContainer_3 = menu3.gameObject;
        Button("BtnJustDraw", menu3, select, "ShowSelect_03_JustDraw");
        Button("BtnMixingColors", menu3, select, "ShowSelect_03_MixingColors");
        menu3.gameObject.SetActive(false);

        // The draw button and the mode 3 panel live in the game container, not among the menus.
        Transform win = select.gameContainer.transform;
        select.btnDrawUI = Button("BtnDraw", win, select, "BtnDrawing").GetComponent<UI2DSprite>();
        select.btnDrawUI.gameObject.AddComponent<Tab>();
        Transform panel = Add<Transform>("Select_3", win);
        select.select_3 = panel.gameObject;
        select.mode3_simpleColors = Add<Transform>("SimpleColors", panel).gameObject;
        select.mode3_mixingGame = Add<Transform>("MixingGame", panel).gameObject;
        // Order matters here: indexes 0 to 3 are the plain colours, 0 to 2 the mixing ones, and 4
        // and 5 the extra white and black.
        var named = new[] { ("Red", Color.red), ("Yellow", Yellow), ("Blue", Blue), ("Green", Green), ("White", Color.white), ("Black", Color.black) };
        // Simple mode gets Draw_Red, Draw_Yellow, Draw_Blue and Draw_Green, all of type Up.
        for (int i = 0; i < 4; i++) ColorButton("Draw_" + named[i].Item1, select.mode3_simpleColors.transform, named[i].Item2, Mode3_SelectColor_Type.Up);
        // In mixing mode, red, yellow and blue each get an Up and a Down button, such as MixUp_Red
        // and MixDown_Red.
        for (int i = 0; i < 3; i++)
        {
            ColorButton("MixUp_" + named[i].Item1, select.mode3_mixingGame.transform, named[i].Item2, Mode3_SelectColor_Type.Up);
            ColorButton("MixDown_" + named[i].Item1, select.mode3_mixingGame.transform, named[i].Item2, Mode3_SelectColor_Type.Down);
        }
        // White and black become the Additional buttons, MixAdd_White and MixAdd_Black.
        for (int i = 4; i < 6; i++) ColorButton("MixAdd_" + named[i].Item1, select.mode3_mixingGame.transform, named[i].Item2, Mode3_SelectColor_Type.Additional);
        panel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each colour button is a UI2DSprite tinted with its colour, plus a hidden Marker child set as
    /// activeColorSprite.
    /// </summary>
    static void ColorButton(string name, Transform parent, Color color, Mode3_SelectColor_Type type)
    {
        Mode3_SelectColor sc = Add<UI2DSprite>(name, parent).gameObject.AddComponent<Mode3_SelectColor>();
        sc.color = color;
        sc.type = type;
        sc.sprite = sc.GetComponent<UI2DSprite>();
        sc.sprite.color = color;
        sc.activeColorSprite = Add<UI2DSprite>("Marker", sc).gameObject;
        sc.activeColorSprite.SetActive(false);
    }

    // Menu 5 (the camera's picture, its switch and capture buttons) and the photo slime; the piano preset.
    static partial void BuildPhotoPiano()
    {
        Add<GameScript_Photo>("GameScript_Photo");
        UIScript ui = Add<UIScript>("UIScript");
        Transform menu5 = Add<Transform>("Select_5", select.selectContainer.transform);
        select.select_5 = menu5.gameObject;
        UITexture view = Add<UITexture>("CameraView", menu5);
        // The camera view draws with a new material on Unity's Unlit/Texture shader.
        view.material = new Material(Shader.Find("Unlit/Texture")) { name = "CameraView" };
        WebCamHandler cam = view.gameObject.AddComponent<WebCamHandler>();
        ui.captureButton = Button("BtnCapture", menu5, ui, "SaveNewPhotoByIndex").gameObject;
        // The capture and camera-switch buttons form swichableUIElements. The switch calls
        // SwitchModeCamera on the WebCamHandler.
        ui.swichableUIElements = new[] { ui.captureButton, Button("BtnSwitchCamera", menu5, cam, "SwitchModeCamera").gameObject };
        ui.currentPhoto = Add<UITexture>("PhotoPreview", menu5);
        menu5.gameObject.SetActive(false);

        select.slimePhotoMaterial = Mat("SlimePhoto");
        // In the game container, BtnTakePhoto calls ShowSelect_05 on select.
        select.btnTakePhoto = Button("BtnTakePhoto", select.gameContainer.transform, select, "ShowSelect_05").gameObject;
        // LoadGame_Mode5 opens it before the game shows and looks up its grid, so it hangs beside the menus and the game.
        select.windowChangeTextureInSettings = Add<Transform>("WindowChangeTexture", select).gameObject;
        Add<UIGrid>("TexturesGrid", select.windowChangeTextureInSettings.transform);
        select.windowChangeTextureInSettings.SetActive(false);

        // The piano: one key a strip of the slime, each with its note (pitched by Piano.Start).
        Piano piano = Add<Piano>("Piano");
        piano.gameObject.AddComponent<VertexValueHelper>();
        piano.sounds = new PianoSound[5];
        // All keys share one clip: a quarter of a second, 11025 samples at 44100 Hz on one
        // channel, not streamed.
        AudioClip note = AudioClip.Create("PianoNote", 11025, 1, 44100, false);
        for (int i = 0; i < piano.sounds.Length; i++)
        {
            // Each of the five keys is an AudioSource child that holds that same clip and does not
            // play on awake.
            AudioSource src = Add<AudioSource>("PianoKey_" + i, piano);
            src.clip = note;
            src.playOnAwake = false;
            piano.sounds[i] = new PianoSound { audioSource = src };
        }
        piano.enabled = false;
        // Adds_Piano hangs under the SlimeSettings that Get returns and becomes the additional
        // settings of preset PianoPreset, index 4.
        SlimeSettings ss = Get<SlimeSettings>();
        AdditionalSettings adds = Add<AdditionalSettings>("Adds_Piano", ss);
        adds.IsPiano = true;
        adds.piano = piano;
        ss.settings[PianoPreset].additionalSettings = adds;
    }
}
