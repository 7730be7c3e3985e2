// The slime game's part of the main scene (camera, menus, game window, slime, presets, swimming items, coins, sounds) and the shared helpers.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Set once in BuildSlime, which then fills it with the menu's containers, tabs, music source
    /// and slime-sound button.
    /// </summary>
    internal static ARSelect select;
    /// <summary>
    /// BuildSlime sets this before BuildSwimmingObjects runs, and BuildSwimmingObjects reads
    /// game.activeGameItem, so the swimming items can only be built after the slime.
    /// </summary>
    internal static ARGame game;

    // Item buttons (mode, inner tab, material, preset, swimming items): mode 1 tab 0 is the coloured tab.
    static readonly (int mode, int tab, string material, int preset, int items)[] SlimeItems =
    {
        (1, 0, "Slime_Pink", 0, -1), (1, 0, "Slime_Mint", 1, 1), (1, 1, "Slime_Glitter", 2, 0), (10, 0, "Slime_Cloud", 3, -1),
    };
    // Where the slime lies, away from the UI's colliders at the origin (in Unity the UI is scaled down under its root).
    static readonly Vector3 SlimePlace = new Vector3(0, 100, 0);
    /// <summary>
    /// Each name is registered as a clip under "Sounds/&lt;name&gt;" and loaded back by that path
    /// in BuildSlime; the array's length sets both how many clips and how many sound buttons the
    /// sounds window gets.
    /// </summary>
    static readonly string[] SlimeSoundNames = { "Slime_Squish", "Slime_Pop", "Slime_Bubble" };

    static partial void RegisterSlimeResources()
    {
        // Each item yields a material keyed by its folder plus its name, and a blank icon keyed
        // "Icons/<name>"; MenuTabs gives the item's tab the same folder and the item the "Icons/"
        // path, so both sides must keep this format. Example: (1, 1, "Slime_Glitter", 2, 0)
        // registers "Slimes/Mode1/Tab1/Slime_Glitter" and "Icons/Slime_Glitter".
        foreach (var it in SlimeItems)
        {
            EngineHost.RegisterResource(MaterialPath(it.mode, it.tab) + it.material, Mat(it.material));
            EngineHost.RegisterResource("Icons/" + it.material, BlankSprite(it.material));
        }
        foreach (string s in SlimeSoundNames) EngineHost.RegisterResource("Sounds/" + s, Clip(s));
    }

    /// <summary>
    /// Ends in a slash so a name can be appended directly: MaterialPath(10, 0) + "Slime_Cloud"
    /// gives "Slimes/Mode10/Tab0/Slime_Cloud".
    /// </summary>
    static string MaterialPath(int mode, int tab) => "Slimes/Mode" + mode + "/Tab" + tab + "/";

    internal static Sprite BlankSprite(string name)
    {
        // The rect covers the whole 4×4 texture and the pivot sits at its centre.
        Sprite s = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        s.name = name;
        return s;
    }

    /// <summary>
    /// One second of mono sound at 44100 Hz (44100 samples, one channel), not streamed; no sample
    /// data is written into it.
    /// </summary>
    internal static AudioClip Clip(string name) => AudioClip.Create(name, 44100, 1, 44100, false);

    internal static Material Mat(string name, Color? color = null)
    {
        var m = new Material(Shader.Find("Standard")) { name = name };
        // Without a colour the material keeps the Standard shader's default colour.
        if (color.HasValue) m.color = color.Value;
        return m;
    }

    // A button: a sprite with a UIButton whose onClick calls target's method (with arg).
    static UIButton Button(string name, Component parent, MonoBehaviour target = null, string method = null, object arg = null)
    {
        // The sprite and the button share one GameObject, so callers can fetch either one with
        // GetComponent from the result.
        UIButton b = Add<UI2DSprite>(name, parent).gameObject.AddComponent<UIButton>();
        // Without a target the button gets no click handler; the slime-sound buttons and the sound
        // toggle get their behaviour from components added afterwards.
        if (target)
        {
            var d = new EventDelegate(target, method);
            // The argument fills the delegate's first parameter, so a method given an arg must
            // take one; the colour buttons pass a Color this way.
            if (arg != null) d.parameters[0].value = arg;
            EventDelegate.Add(b.onClick, d);
        }
        return b;
    }

    // An inactive dialog with its buttons (target, method, button name).
    static GameObject Dialog(string name, Component parent, params (MonoBehaviour target, string method, string button)[] buttons)
    {
        GameObject dialog = Add<Transform>(name, parent).gameObject;
        foreach (var b in buttons) Button(b.button, dialog.transform, b.target, b.method);
        // Deactivated only after its buttons exist, so the dialog starts hidden with all its
        // content.
        dialog.SetActive(false);
        return dialog;
    }

    static partial void BuildSlime()
    {
        var cam = Add<Camera>("Main Camera");
        cam.gameObject.tag = "MainCamera";
        cam.gameObject.AddComponent<UICamera>();
        // Ten units in front of the slime on -z, looking along +z at the grid that
        // BuildSlimePresets makes.
        cam.transform.position = SlimePlace + new Vector3(0, 0, -10);

        Add<AdMob>("AdMob");
        Add<TimeCounter>("TimeCounter");
        Add<AchieveManager>("AchieveManager");
        Add<SoundPlayer>("SoundPlayer");

        RewardedVideoController rvc = Add<RewardedVideoController>("RewardedVideoController");
        // The label is nested inside its panel, and the panel sits under the controller.
        rvc.currencyLabel = Add<UILabel>("CurrencyLabel", Add<UI2DSprite>("CurrencyPanel", rvc));
        rvc.simpleLockDialogUI = Dialog("SimpleLockDialog", rvc, (rvc, "SimpleLockDialogYes", "SimpleLockYes"), (rvc, "CloseSimpleLockDialog", "SimpleLockNo"));
        rvc.shopLockDialogUI = Dialog("ShopLockDialog", rvc, (rvc, "ShopLockDialogYes", "ShopLockYes"), (rvc, "CloseShopLockDialog", "ShopLockNo"));
        // Nested in the shop dialog, so it shows and hides with it.
        rvc.shopPriceLabel = Add<UILabel>("ShopPriceLabel", rvc.shopLockDialogUI.transform);

        // ARGame (created before its slime, so its Start hides the slime before the slime's own Start runs).
        game = Add<ARGame>("ARGame");
        game.transform.position = SlimePlace;
        game.basicFOV = 60;
        game.mode4FOV = 50;
        GameObject slime = new GameObject("Slime");
        // worldPositionStays false gives the slime a zero local position, so it lies exactly at
        // SlimePlace with the game.
        slime.transform.SetParent(game.transform, false);
        slime.AddComponent<SkinnedMeshRenderer>();
        slime.AddComponent<Cloth>();
        MeshDeformer md = slime.AddComponent<MeshDeformer>();
        slime.AddComponent<Grid>();
        slime.AddComponent<MeshDeformerInput>();
        md.tr = slime.transform;
        // BuildSwimmingObjects parents its controller under this object.
        game.activeGameItem = slime;

        select = Add<ARSelect>("ARSelect");
        Transform selectContainer = Add<Transform>("SelectContainer", select);
        select.selectContainer = selectContainer.gameObject;
        select.tabsParent = Add<Transform>("Tabs", selectContainer).gameObject;
        select.tabs = new TabMode[10];
        var tabCalls = new Dictionary<int, string> { [0] = "ShowSelect_01", [2] = "OpenSelectContainer_Mode3", [3] = "ShowSelect_04", [4] = "ShowSelect_05", [8] = "OpenSelectContainer", [9] = "ShowSelect_10" };
        // Ten buttons are built, "TabMode_1" to "TabMode_10", and only indices found in tabCalls
        // get a handler on select. Example: i = 2 makes "TabMode_3" call
        // OpenSelectContainer_Mode3, while i = 1 gets a null target and so no handler.
        for (int i = 0; i < 10; i++)
        {
            UIButton b = Button("TabMode_" + (i + 1), select.tabsParent.transform, tabCalls.ContainsKey(i) ? select : null, tabCalls.GetValueOrDefault(i));
            select.tabs[i] = b.gameObject.AddComponent<TabMode>();
        }

        // The menus of modes 1 and 10: inner tab buttons, a page per tab with its item buttons.
        select.innerTabsSettings = new[] { new InnerTabs { name = "None", innerTab = new InnerTab[0] }, MenuTabs(1, selectContainer, 2), MenuTabs(10, selectContainer, 1) };
        // Index 0 is the empty "None" entry, so mode 1 sits at index 1 and mode 10 at index 2; the
        // parent of each menu's first page is its "Select_<mode>" object.
        select.select_1 = select.innerTabsSettings[1].innerTab[0].tabGameObjects[0].transform.parent.gameObject;
        select.select_10 = select.innerTabsSettings[2].innerTab[0].tabGameObjects[0].transform.parent.gameObject;

        // The slime game's window.
        Transform win = Add<Transform>("GameContainer", select);
        select.gameContainer = win.gameObject;
        game.btnSettingsUI = Button("BtnSettings", win, game, "OpenSettings").gameObject;
        game.windowSettings = Add<Transform>("WindowSettings", win).gameObject;
        // Each slider reports every change to the game's UpdateSettings.
        UISlider Slider(string name)
        {
            UISlider s = Add<UISlider>(name, game.windowSettings.transform);
            EventDelegate.Add(s.onChange, new EventDelegate(game, "UpdateSettings"));
            return s;
        }
        (game.slider_1, game.slider_2, game.slider_3) = (Slider("Slider1"), Slider("Slider2"), Slider("Slider3"));
        Button("BtnCloseSettings", game.windowSettings.transform, game, "CloseSettings");
        // Hidden only after its sliders and close button are built; the colour panel and the
        // sounds window below follow the same order.
        game.windowSettings.SetActive(false);

        game.btnChangeColor = Button("BtnChangeColor", win, game, "OpenColorPanel").gameObject;
        game.colorPanel = Add<Transform>("ColorPanel", win).gameObject;
        // Each colour is passed to ChangeColorLizun as the click argument.
        foreach (var c in new[] { ("Red", Color.red), ("Green", new Color(0, 1, 0)), ("Blue", new Color(0, 0, 1)) })
            Button("BtnColor_" + c.Item1, game.colorPanel.transform, game, "ChangeColorLizun", c.Item2);
        Button("BtnCloseColor", game.colorPanel.transform, game, "CloseColorPanel");
        game.colorPanel.SetActive(false);

        select.btnSlimeSound = Button("BtnSlimeSounds", win, game, "OpenSounds").gameObject;
        game.windowSounds = Add<Transform>("WindowSounds", win).gameObject;
        game.slimeSounds = new AudioClip[SlimeSoundNames.Length];
        game.btnsSlimeSound = new BtnSlimeSound[SlimeSoundNames.Length];
        for (int i = 0; i < SlimeSoundNames.Length; i++)
        {
            // Relies on RegisterSlimeResources having registered the clip under the same path.
            game.slimeSounds[i] = Resources.Load<AudioClip>("Sounds/" + SlimeSoundNames[i]);
            UIButton b = Button("BtnSlimeSound_" + i, game.windowSounds.transform);
            b.gameObject.AddComponent<Tab>();
            game.btnsSlimeSound[i] = b.gameObject.AddComponent<BtnSlimeSound>();
            // NUM ties the button to the clip at the same index in slimeSounds.
            game.btnsSlimeSound[i].NUM = i;
        }
        Button("BtnCloseSounds", game.windowSounds.transform, game, "CloseSounds");
        game.windowSounds.SetActive(false);

        select.btnAmbientMusicUI = Button("BtnMusic", win, game, "BtnMusic").gameObject;
        select.btnAmbientMusicUI.AddComponent<Tab>();
        select.ambientAudioSource = Add<AudioSource>("AmbientMusic", select);
        // A silent one-second clip from Clip, played on a loop.
        select.ambientAudioSource.clip = Clip("Ambient");
        select.ambientAudioSource.loop = true;

        BonusStar Star(TypeBonusInGame type)
        {
            BonusStar star = Add<BonusStar>("BonusStar_" + type, win);
            star.type = type;
            return star;
        }
        // One star per bonus type; BonusStar.Check reads the type to decide which running bonus
        // hides it.
        game.bonuses = new[] { Star(TypeBonusInGame.X2_Coin), Star(TypeBonusInGame.X2_Crystal) };

        // The sound on/off button, beside the menus and the game.
        SoundVolumeController svc = Button("BtnSound", select).gameObject.AddComponent<SoundVolumeController>();
        // Both values come from the object Button made, which carries a UI2DSprite and a UIButton.
        svc.spr = svc.GetComponent<UI2DSprite>();
        svc.btn = svc.GetComponent<UIButton>();
        // Reads the slime-sound button made earlier in this method, so this step must stay after
        // it.
        svc.btnSounds = select.btnSlimeSound.GetComponent<UIButton>();

        BuildSlimePresets();
        // Needs game and its active item, both set above.
        BuildSwimmingObjects();
    }

    static InnerTabs MenuTabs(int mode, Transform selectContainer, int tabCount)
    {
        Transform menu = Add<Transform>("Select_" + mode, selectContainer);
        var tabs = new InnerTabs { name = "Mode" + mode, innerTab = new InnerTab[tabCount] };
        for (int t = 0; t < tabCount; t++)
        {
            UIButton btn = Button("BtnInnerTab_" + mode + "_" + t, menu);
            BtnInnerTab bit = btn.gameObject.AddComponent<BtnInnerTab>();
            // The value matches the menu's index in innerTabsSettings: 1 for mode 1, 2 for mode
            // 10.
            bit.mode = mode == 1 ? 1 : 2;
            bit.tabIndex = t;
            Optim_Par page = Add<Optim_Par>("Page_" + mode + "_" + t, menu);
            var infos = new List<OptimItemInfo_Select>();
            var names = new List<string>();
            // Only items of this mode and tab land on the page, in SlimeItems order; names.Count
            // is the item's position on the page so far.
            foreach (var it in SlimeItems)
                if (it.mode == mode && it.tab == t)
                {
                    var item = Add<UI2DSprite>("Item_" + mode + "_" + t + "_" + names.Count, page);
                    var lockItem = item.gameObject.AddComponent<Pet.CustomCurrencyLI>();
                    lockItem.lockUI = Add<Transform>(item.name + "_Lock", item).gameObject;
                    item.gameObject.AddComponent<SelectLizun>();
                    // NUM packs tab and position as t * 100 + position: Slime_Mint (mode 1, tab 0,
                    // second item) gets 1, and Slime_Glitter (mode 1, tab 1, first item) gets 100.
                    // settingsNum picks the SlimeSettings preset, and itemsNum is passed through
                    // from the item tuple.
                    infos.Add(new OptimItemInfo_Select
                    {
                        IsEnableItem = true, customPath = "Icons/", nameSprite = it.material, IsEnableLockItem = false,
                        NUM = t * 100 + names.Count, settingsNum = it.preset, mode = mode, itemsNum = it.items,
                    });
                    names.Add(it.material);
                }
            page.itemsInfo = infos.ToArray();
            // materialsName is in the same order as the page's itemsInfo, and resourceSpritesPath
            // is the folder the materials were registered under.
            tabs.innerTab[t] = new InnerTab
            {
                name = "Tab" + t, tabGameObjects = new[] { page.gameObject }, optimSelectInfo = page,
                resourceSpritesPath = MaterialPath(mode, t), materialsName = names.ToArray(), ui2dSpriteTab = btn.GetComponent<UI2DSprite>(),
            };
        }
        return tabs;
    }

    // The presets (60: mode 3 reads the last) and the one mesh: a flat 11×11 grid, 10 units wide, facing the camera.
    static void BuildSlimePresets()
    {
        SlimeSettings ss = Add<SlimeSettings>("SlimeSettings");
        const int n = 11;
        var vertices = new Vector3[n * n];
        var uv = new Vector2[n * n];
        var border = new bool[n * n];
        var triangles = new List<int>();
        for (int y = 0; y < n; y++)
            for (int x = 0; x < n; x++)
            {
                // Vertices run row by row, so vertex (x, y) sits at index y * 11 + x; the grid
                // spans -5 to 5 on both axes, with UVs from 0 to 1 in steps of 0.1.
                int i = y * n + x;
                vertices[i] = new Vector3(x - 5, y - 5, 0);
                uv[i] = new Vector2(x / 10f, y / 10f);
                // Marks the outer ring, which holds 40 of the 121 vertices.
                border[i] = x == 0 || y == 0 || x == n - 1 || y == n - 1;
                // Each of the 100 cells adds two triangles, (x,y)-(x,y+1)-(x+1,y) and
                // (x+1,y)-(x,y+1)-(x+1,y+1), clockwise as seen from -z where the camera stands;
                // that makes 600 indices in all.
                if (x < n - 1 && y < n - 1) triangles.AddRange(new[] { i, i + n, i + 1, i + 1, i + n, i + n + 1 });
            }
        // The initializer sets vertices before triangles, which Unity requires because triangle
        // indices are checked against the current vertex count.
        var mesh = new Mesh { name = "SlimeGrid", vertices = vertices, uv = uv, triangles = triangles.ToArray() };
        // Scaled to 5 world units; the collider lies behind the surface, so a finger presses the vertices in.
        ss.meshSettings = new[] { new MeshSettings { name = "Grid", mesh = mesh, tr_position = SlimePlace, tr_rotation = Quaternion.identity, tr_scale = Vector3.one * 0.5f,
            boxColliderCenter = new Vector3(0, 0, 1), boxColliderSize = new Vector3(10, 10, 1), isVertexBorder = border, csc = new ClothSkinningCoefficient[0] } };

        // The three extra behaviours are components under SlimeSettings, and each enables one
        // effect.
        AdditionalSettings wave = Add<AdditionalSettings>("Adds_Wave", ss);
        wave.isClickWave = true;
        wave.sinParameter_Time = 1;
        wave.sinParameter_Dist = 1;
        wave.waveAmplitude = 0.02f;
        AdditionalSettings worms = Add<AdditionalSettings>("Adds_Worms", ss);
        worms.isWorms = true;
        AdditionalSettings push = Add<AdditionalSettings>("Adds_FingerUp", ss);
        push.isFingerUpForce = true;
        push.fingerUpForce = 5;
        ss.settings = new SlimeSetting[60];
        // Every preset starts with spring force 8, follow finger 4 and damping 5.
        for (int i = 0; i < 60; i++) ss.settings[i] = new SlimeSetting { name = "Preset_" + i, springForce = 8, followFinger = 4, damping = 5 };
        // Presets 0 to 3 are the ones SlimeItems uses. Slime_Pink gets the plain preset 0,
        // Slime_Mint the softer, waving preset 1, Slime_Glitter the worms of preset 2 and
        // Slime_Cloud the finger-up push of preset 3.
        ss.settings[1].springForce = 6;
        ss.settings[1].additionalSettings = wave;
        ss.settings[2].additionalSettings = worms;
        ss.settings[3].additionalSettings = push;
    }

    static void BuildSwimmingObjects()
    {
        // Parented under the slime, so the swimming items move with it.
        SwimmingObjectsController soc = Add<SwimmingObjectsController>("SwimmingObjectsController", game.activeGameItem.transform);
        soc.item2dPrefab = EngineHost.MakePrefab(new GameObject("Item2d"));
        soc.item2dPrefab.AddComponent<SpriteRenderer>();
        soc.items2d = new[] { BlankSprite("Star"), BlankSprite("MiniBead") };
        soc.newMiniItems = new[] { 1 };
        soc.randomColors = new[] { Color.red, new Color(1, 1, 0), new Color(0, 1, 1) };
        // items3d and items3dIcons are parallel arrays, with one icon for each 3D item.
        soc.items3d = new[] { EngineHost.MakePrefab(new GameObject("Duck")) };
        soc.items3dIcons = new[] { BlankSprite("DuckIcon") };
        soc.coinPrefab = EngineHost.MakePrefab(new GameObject("Coin"));
        soc.crystalPrefab = EngineHost.MakePrefab(new GameObject("Crystal"));
    }
}
