// The rest of the main scene: rate dialog, loading screen and its level, promo ad, menu slime, UI helpers and editor tools.
using System.Linq;
using CVAC;
using UnityEngine;
using UnityEngine.Video;

public static partial class Scenes
{
    public const string Level = "Level";
    static readonly string[] Mode6Materials = { "Slime_Lava", "Slime_Galaxy" };

    static partial void RegisterMiscResources()
    {
        foreach (string m in Mode6Materials) EngineHost.RegisterResource("Slimes/Mode6/" + m, Mat(m));
    }

    static partial void BuildMisc()
    {
        // Registered here, after the main and road scenes, so the main scene keeps build index 0 (LoadingScreen shows over it).
        EngineHost.RegisterScene(Level, () => Add<UILabel>("LevelTitle").text = "Level");

        RateDialog rate = Add<RateDialog>("RateDialog");
        rate.timeCountType = TimeCountType.Both;
        rate.dialogContainer = Add<UI2DSprite>("RateDialogContainer", rate).gameObject;
        Button("BtnRate", rate.dialogContainer.transform, rate, "Rate");
        Button("BtnRateLater", rate.dialogContainer.transform, rate, "CloseUserDialog");

        LoadingScreen loading = Add<LoadingScreen>("LoadingScreen");
        loading.dontDestroy = true;
        loading.labelUpdateTime = 0.25f;
        loading.loadingScreen = Add<UI2DSprite>("LoadingPanel", loading).gameObject;
        loading.loadingLabel = Add<UILabel>("LoadingLabel", loading.loadingScreen.transform);
        Add<UI2DSprite>("BtnPlayLevel", select.selectContainer.transform).gameObject.AddComponent<LoadLevelOnClickAsync>().levelName = Level;

        CustomVideoAdsController ad = Add<CustomVideoAdsController>("PromoAd");
        ad.showType = CVAC_ShowType.OnceAtAll;
        ad.contentType = CVAC_ContentType.AnimatedBanner;
        ad.adContainer = Add<UI2DSprite>("PromoAdContainer", ad).gameObject;
        ad.bannerTexture = Add<UITexture>("PromoBanner", ad.adContainer.transform);
        ad.bannerSprites = Enumerable.Range(0, 4).Select(i => new Texture2D(4, 4) { name = "PromoFrame_" + i }).ToArray();
        ad.animationFPS = 12;
        ad.videoPlayer = Add<VideoPlayer>("PromoVideo", ad.adContainer.transform);
        ad.videoClip = new VideoClip { name = "PromoClip" };
        ad.videoUrl = "https://videos.example.com/promo.mp4";
        Button("BtnPromoLink", ad.adContainer.transform, ad, "OpenUrl");
        ad.linkButtonURL = "https://play.google.com/store/apps/details?id=com.example.slimepromo";
        Button("BtnPromoClose", ad.adContainer.transform, ad, "CloseAd");

        BuildMenuSlime();
        BuildUIHelpers();
        BuildEditorTools();
    }

    // The menu's slime: a 5×5 grid, 4 units wide, 5 units before the camera, that SlimeMesh dents under the mouse; and the
    // deformer and cloth that Menu_ActiveSlimeOnStart turns on, off in the scene: the slime's (a second MeshDeformer would
    // take MeshDeformer.Instance and has nothing to Init it; only Grid.Generate does).
    static void BuildMenuSlime()
    {
        var vertices = new Vector3[25];
        for (int i = 0; i < 25; i++) vertices[i] = new Vector3(i % 5 - 2, i / 5 - 2, 0);
        var triangles = Enumerable.Range(0, 16).SelectMany(q => { int i = q / 4 * 5 + q % 4; return new[] { i, i + 5, i + 1, i + 1, i + 5, i + 6 }; });
        var mesh = new Mesh { name = "MenuSlimeGrid", vertices = vertices, triangles = triangles.ToArray() };
        SlimeMesh menuSlime = Add<SlimeMesh>("MenuSlime", select.selectContainer.transform);
        menuSlime.transform.position = Get<Camera>().transform.position + new Vector3(0, 0, 5);
        menuSlime.gameObject.AddComponent<MeshFilter>().sharedMesh = mesh;
        menuSlime.gameObject.AddComponent<MeshRenderer>();
        menuSlime.gameObject.AddComponent<BoxCollider>().size = new Vector3(4, 4, 0.2f);
        // Its squish loop while a finger is pressed on it.
        var sound = menuSlime.gameObject.AddComponent<Menu_SlimeSound>();
        sound.slimeSound = Resources.Load<AudioClip>("Sounds/Slime_Squish");
        var trigger = menuSlime.gameObject.AddComponent<UIEventTrigger>();
        EventDelegate.Add(trigger.onPress, new EventDelegate(sound, "Touch"));
        EventDelegate.Add(trigger.onRelease, new EventDelegate(sound, "DontTuch"));

        MeshDeformer md = game.activeGameItem.GetComponent<MeshDeformer>();
        md.enabled = false;
        md.GetComponent<Cloth>().enabled = false;
        menuSlime.gameObject.AddComponent<Menu_ActiveSlimeOnStart>().slime = md;
    }

    static void BuildUIHelpers()
    {
        // A toast as a game makes one, a label given its text at once, in the slime game's window: it fades and goes
        // once the window opens (the menu runs at time scale 0 until a game opens; ARGame.Awake).
        Transform gameWindow = select.gameContainer.transform;
        Toast toast = Add<UILabel>("HintToast", gameWindow).gameObject.AddComponent<Toast>();
        toast.SetText("Squeeze the slime!");

        TweenAnimation tap = Add<TweenAnimation>("TapHint", select.selectContainer.transform);
        tap.tPosition = tap.gameObject.AddComponent<TweenPosition>();
        tap.tPosition.from = new Vector3(0, -300, 0);
        tap.tPosition.to = new Vector3(0, -200, 0);
        tap.tPosition.duration = 0.5f;
        tap.tScale = tap.gameObject.AddComponent<TweenScale>();
        tap.tScale.from = Vector3.one;
        tap.tScale.to = Vector3.one * 1.5f;
        tap.tScale.duration = 0.5f;
        tap.tPosition.enabled = tap.tScale.enabled = false;

        // The mode tabs' art; the games tab (mode 9) has a "new" pair, which TabMode uses once the tab has been opened (its key saved).
        for (int i = 0; i < select.tabs.Length; i++)
        {
            select.tabs[i].spriteOn = BlankSprite("tab_on");
            select.tabs[i].spriteOff = BlankSprite("tab_off");
        }
        select.tabs[8].useNewSprite = true;
        select.tabs[8].newSpriteOn = BlankSprite("tab_new_on");
        select.tabs[8].newSpriteOff = BlankSprite("tab_new_off");
        Tab music = select.btnAmbientMusicUI.GetComponent<Tab>();
        music.spriteOn = BlankSprite("music_on");
        music.spriteOff = BlankSprite("music_off");

        SlimeHit_AttemptUI attempt = Add<SlimeHit_AttemptUI>("AttemptUI");
        attempt.disableUI = Add<UI2DSprite>("AttemptDisabled", attempt);
        attempt.enableUI = Add<UI2DSprite>("AttemptEnabled", attempt);

        Transform badge = Add<FreezeRotation>("FrozenBadge").transform;
        badge.rotation = Quaternion.Euler(0, 0, 90);
        Add<Transform>("FrozenBadgeTip", badge).localPosition = new Vector3(1, 0, 0);

        Add<Lava>("LavaStone", gameWindow).gameObject.AddComponent<SkinnedMeshRenderer>().sharedMaterial = Mat("LavaStone");
    }

    // The editor tools sit on an object that is off, as they would in the editor: HG_Debug's Awake would overwrite the
    // glass game's saved level. The menus hold the material and sprite references that ARSelect's and SlimeMaker's
    // tools copy names from: the assets that Resources hold under the names the scene loads by.
    static void BuildEditorTools()
    {
        GameObject tools = new GameObject("EditorTools");
        tools.SetActive(false);
        HG_Debug hgDebug = tools.AddComponent<HG_Debug>();
        hgDebug.LEVEL = 1;
        hgDebug.colorHint = new Color(1, 1, 1, 0.5f);
        HG_Debug2 rename = tools.AddComponent<HG_Debug2>();
        rename.objects = new[] { Add<Transform>("LevelDraft_A", tools.transform).gameObject, Add<Transform>("LevelDraft_B", tools.transform).gameObject };
        tools.AddComponent<SpriteWidthSetter>().spritesUI = new[] { Add<UI2DSprite>("IconA", tools.transform), Add<UI2DSprite>("IconB", tools.transform) };

        foreach (InnerTabs tabs in select.innerTabsSettings)
            foreach (InnerTab tab in tabs.innerTab)
                tab.materials = tab.materialsName.Select(n => Resources.Load<Material>(tab.resourceSpritesPath + n)).ToArray();
        select.resourceMaterialPath_mode_6 = "Slimes/Mode6/";
        select.material_Lizun_mode_6 = Mode6Materials.Select(n => Resources.Load<Material>(select.resourceMaterialPath_mode_6 + n)).ToArray();
        select.materials_Lizun_White_mode_4 = select.materialsNames_WhiteMode4.Select(n => Resources.Load<Material>(select.resourcePath_mode_4_Materials + n)).ToArray();
        select.sprites_Lizun_White_mode_4 = select.spritesNames_WhiteMode4.Select(n => Resources.Load<Sprite>(select.resourcePath_mode_4_Sprites + n)).ToArray();
        SlimeMaker maker = Get<SlimeMaker>();
        maker.S2_gradients = maker.S2_gradientsNames.Select(n => Resources.Load<Sprite>(maker.resourceSpritesPath_S2_gradients + n)).ToArray();
    }
}
