// The glass game's part of the main scene: controller, water, tube, glasses, line, windows, shop, tutorial, and its two levels.
using UnityEngine;

public static partial class Scenes
{
    // Per level: the spout's x, the number of drops. The glass stands 2 units under its spout (levels sit at the origin).
    static readonly (float x, int drops)[] GlassLevels = { (0f, 30), (1f, 20) };

    /// <summary>
    /// Builds one level prefab per GlassLevels entry and registers it as HG_Level_n, with n counted
    /// from 1. Entry 0 gives HG_Level_1, with its spout at x 0 and 30 drops. Entry 1 gives
    /// HG_Level_2, at x 1 with 20 drops.
    /// </summary>
    static partial void RegisterGlassResources()
    {
        // n runs from 1 to GlassLevels.Length so that the names start at 1. That is why every read
        // of the 0-based array uses n - 1.
        for (int n = 1; n <= GlassLevels.Length; n++)
        {
            float x = GlassLevels[n - 1].x;
            HG_Level lv = EngineHost.MakePrefab(new GameObject("HG_Level_" + n)).AddComponent<HG_Level>();
            lv.countDrops = GlassLevels[n - 1].drops;
            // The spout turned 180° about z pours down; its drops start 0.8 under it, at y 2.2.
            lv.waterSpawn = Add<HG_WaterSpawn>("WaterSpawn", lv);
            Add<SpriteRenderer>("Spout", lv.waterSpawn);
            // For level 2 the spout sits at (1, 3, 0) and its glass below at (1, 1, 0).
            lv.waterSpawn.transform.position = new Vector3(x, 3, 0);
            lv.waterSpawn.transform.rotation = Quaternion.Euler(0, 0, 180);
            lv.glass = Add<Transform>("Glass", lv);
            lv.glass.position = new Vector3(x, 1, 0);
            // Cube_1 stands 2 units right of and 2 units below the glass, for example at (2, -1,
            // 0) on level 1. Only its position is set.
            Add<Rigidbody2D>("Cube_1", lv).transform.position = new Vector3(x + 2, -1, 0);
            lv.hintObject = Add<Transform>("Hint", lv).gameObject;
            lv.rigidbodyes = new Rigidbody2D[0];
            lv.rbItems = new RigidBodyItem[0];
            EngineHost.RegisterResource("HG_Level_" + n, lv.gameObject);
        }
    }

    /// <summary>
    /// Builds the glass game under HG_Controller, with a world root and a UI root: windows,
    /// buttons, the tube's tweens, two glasses, the water, the line drawer, the shop and the
    /// tutorial. It then hides all of it.
    /// </summary>
    static partial void BuildGlass()
    {
        HG_Controller ctl = Add<HG_Controller>("HG_Controller");
        Transform world = Add<Transform>("HG_Game", ctl), ui = Add<Transform>("HG_GameUI", ctl);
        ctl.hgGameObj = world.gameObject;
        ctl.hgGameObjUI = ui.gameObject;
        ctl.levelParent = Add<Transform>("HG_Levels", world);
        ctl.gameOverWindowWin = Add<Transform>("HG_WinWindow", ui).gameObject;
        // Button gets the target and the method name as a string, so a rename of BtnNextLevel or
        // BtnRestart on HG_Controller is not caught at compile time.
        Button("HG_BtnNextLevel", ctl.gameOverWindowWin.transform, ctl, "BtnNextLevel");
        ctl.gameOverWindowLose = Add<Transform>("HG_LoseWindow", ui).gameObject;
        Button("HG_BtnRestart", ctl.gameOverWindowLose.transform, ctl, "BtnRestart");
        Button("HG_BtnHint", ui, ctl, "BtnHint");
        // select must already be built when BuildGlass runs, because its selectContainer is read
        // here. The game's entry button sits in that menu, not under the hidden UI root.
        Button("HG_BtnGame", select.selectContainer.transform, ctl, "BtnGame");

        // The spout's art: a fade-in, and the sprite that cycles through the water's colours (tween i runs after tween i-1).
        ctl.tube = Add<HG_Tube>("HG_Tube", world);
        // The fade starts from alpha 0 and is disabled, so it does not run until something enables
        // it.
        TweenAlpha fade = Add<UI2DSprite>("TubeFade", ctl.tube).gameObject.AddComponent<TweenAlpha>();
        fade.from = 0;
        fade.enabled = false;
        ctl.tube.tweensAlpha = new[] { fade };
        HG_TubeSprite ts = Add<HG_TubeSprite>("TubeSprite", ctl.tube);
        ts.spriteRenderer = ts.gameObject.AddComponent<SpriteRenderer>();
        ts.tweensColor = new TweenColor[5];
        for (int i = 0; i < 5; i++)
        {
            TweenColor tc = ts.tweensColor[i] = ts.gameObject.AddComponent<TweenColor>();
            // With delay i, tween 0 starts at once and tween 4 waits 4 seconds after it is
            // enabled.
            tc.delay = i;
            tc.enabled = false;
            // Each tween's end calls EndTween_0 through EndTween_4 on the sprite, and those
            // handlers are looked up by their name strings.
            EventDelegate.Add(tc.onFinished, new EventDelegate(ts, "EndTween_" + i));
        }
        ctl.tube.tubeSprites = new[] { ts };
        ctl.glass = Glass("HG_Glass_1", world);
        ctl.glass2 = Glass("HG_Glass_2", world);

        HG_WaterController water = Add<HG_WaterController>("HG_Water", world);
        water.dropPrefrab = EngineHost.MakePrefab(new GameObject("Drop"));
        water.dropPrefrab.AddComponent<Rigidbody2D>();
        Add<SpriteRenderer>("DropSprite", water.dropPrefrab.transform);
        water.dropsParent = Add<Transform>("HG_Drops", world);
        // The drops gather under a parent placed at y 50, far above the spouts at y 3.
        water.dropsParent.position = new Vector3(0, 50, 0);
        // maxDrop 40 is above both levels' drop counts of 30 and 20.
        water.maxDrop = 40;
        water.pourForce = 20;
        water.checkFillSqrMagn = 0.25f;
        // Preset 0 has one blue colour and preset 1 has three (red, green, yellow). Their order in
        // the array gives each preset's index.
        water.colorsPresets = new[] { new HG_Colors { colors = new[] { new Color(0.2f, 0.5f, 1f) } },
            new HG_Colors { colors = new[] { Color.red, new Color(0, 1, 0), new Color(1, 1, 0) } } };

        HG_Draw draw = Add<HG_Draw>("HG_Draw", world);
        draw.prefab = EngineHost.MakePrefab(new GameObject("Segment"));
        HG_Mel mel = draw.prefab.AddComponent<HG_Mel>();
        mel.parts = new[] { Add<SpriteRenderer>("Part1", mel), Add<SpriteRenderer>("Part2", mel), Add<SpriteRenderer>("Part3", mel) };

        // The shop: tabs and pages of glass skins, drop colours and line colours.
        HG_Shop shop = ui.gameObject.AddComponent<HG_Shop>();
        shop.shopWindow = Add<Transform>("HG_ShopWindow", ui).gameObject;
        Button("HG_BtnShop", ui, shop, "OpenShop", 0);
        Button("HG_BtnCloseShop", shop.shopWindow.transform, shop, "CloseShop");
        // There are three pages and three tabs, one per item type, and six items, two per page at
        // index p * 2 + i. For example, page 1's second item is items[3].
        shop.pages = new GameObject[3];
        shop.tabs = new HG_Shop_Tab[3];
        shop.items = new HG_SelectItem[6];
        var types = new[] { HG_SelectItem_Type.GlassSkin, HG_SelectItem_Type.ColorDrop, HG_SelectItem_Type.ColorLine };
        for (int p = 0; p < 3; p++)
        {
            shop.pages[p] = Add<Transform>("HG_ShopPage_" + p, shop.shopWindow.transform).gameObject;
            HG_Shop_Tab tab = shop.tabs[p] = Add<UI2DSprite>("HG_ShopTab_" + p, shop.shopWindow.transform).gameObject.AddComponent<HG_Shop_Tab>();
            tab.shopIndex = p;
            tab.spriteOn = BlankSprite("TabOn");
            tab.spriteOff = BlankSprite("TabOff");
            for (int i = 0; i < 2; i++)
            {
                UIButton b = Button("HG_" + types[p] + "_" + i, shop.pages[p].transform);
                HG_SelectItem item = shop.items[p * 2 + i] = b.gameObject.AddComponent<HG_SelectItem>();
                EventDelegate.Add(b.onClick, new EventDelegate(item, "SelectThis"));
                item.itemType = types[p];
                item.itemIndex = i;
                item.color = i == 0 ? Color.black : Color.red;
                item.spriteBall = b.GetComponent<UI2DSprite>();
                item.selectedObj = Add<Transform>("Selected", b).gameObject;
            }
        }
        shop.shopWindow.SetActive(false);

        HG_Tutorial tutorial = Add<UI2DSprite>("HG_Tutorial", ui).gameObject.AddComponent<HG_Tutorial>();
        tutorial.tween = tutorial.gameObject.AddComponent<TweenAlpha>();
        // Once enabled, the tutorial's tween fades it to alpha 0 over half a second.
        tutorial.tween.to = 0;
        tutorial.tween.duration = 0.5f;
        tutorial.tween.enabled = false;

        // Both game-over windows and both roots end inactive, so the whole glass game is left
        // hidden.
        ctl.gameOverWindowWin.SetActive(false);
        ctl.gameOverWindowLose.SetActive(false);
        world.gameObject.SetActive(false);
        ui.gameObject.SetActive(false);
    }

    // A glass: its body (gravityScale 0 stands for the level's platform that holds it up in Unity; nothing
    // else here collides), its skin, and its check points 0.3 and 1 unit up, in the spout's stream.
    static HG_Glass Glass(string name, Transform parent)
    {
        // Adds a glass with its body, two check points and its skin renderer. Its two skins match
        // the shop's two glass skin items.
        HG_Glass g = Add<HG_Glass>(name, parent);
        g.rb = g.gameObject.AddComponent<Rigidbody2D>();
        g.rb.gravityScale = 0;
        g.checkPoints = new[] { Add<Transform>("CheckPoint1", g), Add<Transform>("CheckPoint2", g) };
        g.checkPoints[0].localPosition = new Vector3(0, 0.3f, 0);
        g.checkPoints[1].localPosition = new Vector3(0, 1, 0);
        g.spriteRendererSkin = g.gameObject.AddComponent<SpriteRenderer>();
        g.skins = new[] { BlankSprite("GlassSkin0"), BlankSprite("GlassSkin1") };
        g.border = new Vector2(3, 6);
        return g;
    }
}
