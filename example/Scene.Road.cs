// The slime road game: its button in the main scene and its own scene (controller, road prefabs, ball, colour themes, shops, HUD).
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Layer 8 is set on every road part and also feeds the ball's raycast mask, 1 &lt;&lt; 8 =
    /// 256, so the ball's rays hit only objects on this layer. Change both together.
    /// </summary>
    const int RoadLayer = 8;

    static partial void BuildRoadButton()
    {
        // The button's scene is Road. The road scene's BtnRoadMenu below does the reverse,
        // pointing to Main.
        Add<SlimeRoad_BtnGame>("BtnSlimeRoad").scene = Road;
    }

    static partial void BuildRoad()
    {
        // The controller is created first. Its HUD labels, slider, reward prefab and shops are
        // filled in at the end of BuildRoad.
        var ctrl = Add<SlimeRoad_Controller>("SlimeRoad_Controller");
        // The way back to the menu, and the coins that the target pays (the road scene replaces the main one).
        Add<SlimeRoad_BtnGame>("BtnRoadMenu").scene = Main;
        Add<RewardedVideoController>("RoadCoins");
        Add<SlimeRoad_TweenTimeScale>("TweenTimeScale");

        // The road: a flat piece 2 wide and 0.2 long whose rear edge (z = 0) the generator joins to the previous part.
        var gen = Add<SlimeRoad_RoadGenerator>("RoadGenerator");
        gen.partsParent = new GameObject("Parts").transform;
        // The vertices span x -1 to 1 and z 0 to 0.2 in the y = 0 plane. The triangles 0-2-1 and
        // 1-2-3 share the edge between vertices 1 and 2, forming one quad.
        gen.mesh = new Mesh { name = "RoadPart", vertices = new[] { new Vector3(-1, 0, 0), new Vector3(1, 0, 0), new Vector3(-1, 0, 0.2f), new Vector3(1, 0, 0.2f) }, triangles = new[] { 0, 2, 1, 1, 2, 3 } };
        // This call comes only after gen.mesh holds the quad.
        gen.CalculateVertexInfo();
        gen.mats = new[] { Mat("Road_0"), Mat("Road_1") };
        Material[] jumperMats = { Mat("Jumper_0"), Mat("Jumper_1") };
        // Basic and JumpToFly parts share the quad mesh, speed 5 and length 0.2, which matches the
        // quad's depth. They differ only in material.
        gen.partPrefab = RoadPart("Part", SlimeRoad_Part_Type.Basic, 5, 0.2f, gen.mesh, gen.mats[0]);
        gen.partJumperPrefab = RoadPart("Jumper", SlimeRoad_Part_Type.JumpToFly, 5, 0.2f, gen.mesh, jumperMats[0]);
        // The fly part has no mesh or material, so RoadPart gives it no filter, collider or
        // renderer, only speed 3 and length 1.
        gen.flyPartPrefab = RoadPart("FlyPart", SlimeRoad_Part_Type.Fly, 3, 1f, null, null);
        gen.ringPrefab = RoadRing();
        gen.targetPrefab = RoadTarget();

        // The ball chases targetPosition along the parts; the camera follows ballCameraTargetPosition.
        var ball = Add<SlimeRoad_Ball>("Ball");
        ball.gameObject.AddComponent<BoxCollider>().size = Vector3.one * 0.2f;
        ball.targetPosition = new GameObject("BallTarget").transform;
        ball.targetPosition2 = new GameObject("BallTarget2").transform;
        ball.ballCameraTargetPosition = new GameObject("BallCameraTarget").transform;
        ball.ballCamera = Add<Camera>("BallCamera");
        ball.followSpeed = 20;
        // The curve is a single hump: 0 at the start and end, and 1 at the middle.
        ball.jumpCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
        ball.jumpHeight = 0.25f;
        ball.jit_vec = new Vector3(0, 1, 2);
        ball.cameraPos = new Vector3(0, 0.6f, 0);
        ball.cameraFollowSpeeds = Vector3.one * 5;
        ball.timeVibrationMS = 30;
        ball.raycastLayerMask = 1 << RoadLayer;
        ball.modelsParent = Add<Transform>("Models", ball);
        var ballMat = Mat("Ball");
        ball.models = new[] { Add<MeshRenderer>("Model_0", ball.modelsParent).gameObject, Add<MeshRenderer>("Model_1", ball.modelsParent).gameObject };
        foreach (GameObject m in ball.models) m.GetComponent<MeshRenderer>().sharedMaterial = ballMat;
        // Both models share the ball material. mr is model 0's renderer only.
        ball.mr = ball.models[0].GetComponent<MeshRenderer>();
        // The squash on landing and the super jump's stretch and its return: waiting tweens on the models.
        ball.tweenScale = ScaleTween(ball.modelsParent, new Vector3(1.3f, 0.7f, 1.3f), Vector3.one, 0.2f);
        ball.tweenScaleSuperJump = ScaleTween(ball.modelsParent, Vector3.one, new Vector3(0.7f, 1.5f, 0.7f), 0.3f);
        // When the stretch tween finishes, it calls TweenSuperJumpEnd on the ball. The reverse
        // tween below undoes the stretch back to one.
        ball.tweenScaleSuperJump.onFinished.Add(new EventDelegate(ball, "TweenSuperJumpEnd"));
        ball.tweenScaleSuperJump_Reverse = ScaleTween(ball.modelsParent, new Vector3(0.7f, 1.5f, 0.7f), Vector3.one, 0.3f);
        var blot = Add<Blot>("Blot");
        blot.spriteRenderer = blot.gameObject.AddComponent<SpriteRenderer>();
        blot.blotSprites = new[] { BlankSprite("Blot") };
        ball.blotPrefab = EngineHost.MakePrefab(blot.gameObject);

        var fly = Add<SlimeRoad_ParticleFly>("ParticleFly");
        fly.max = 40;
        fly.speedResize = 0.3f;
        fly.speedResizeSlow = 0.1f;
        fly.prefab = EngineHost.MakePrefab(Add<MeshRenderer>("FlyDot").gameObject);
        // The scale is set on the prefab object after MakePrefab has returned it, so the prefab
        // itself carries 0.1.
        fly.prefab.transform.localScale = Vector3.one * 0.1f;

        var colors = Add<SlimeRoad_ColorSettings>("ColorSettings");
        // There are two themes. In each, the take-ring's second colour equals that theme's ball
        // colour, and the road pairs white with a tint.
        colors.colorSettings = new[]
        {
            new SlimeRoad_ColorSettings_ColorSetting { ballColor = new Color(1f, 0.4f, 0.7f), road = new[] { Color.white, new Color(0.6f, 0.8f, 1f) }, takeRing = new[] { Color.white, new Color(1f, 0.4f, 0.7f) } },
            new SlimeRoad_ColorSettings_ColorSetting { ballColor = new Color(0.3f, 0.9f, 0.4f), road = new[] { Color.white, new Color(1f, 0.9f, 0.5f) }, takeRing = new[] { Color.white, new Color(0.3f, 0.9f, 0.4f) } },
        };
        colors.roadMaterials = new[] { Mat("RoadPlain"), Mat("RoadStriped") };
        // This is the same jumper array whose first material the Jumper prefab was built with.
        colors.jumper = jumperMats;

        // HUD: the level labels on coloured sprites, the progress slider, the reward popup.
        ctrl.labelCurLevel = Add<UILabel>("LabelCurLevel", Add<UI2DSprite>("CurLevel"));
        ctrl.labelNextLevel = Add<UILabel>("LabelNextLevel", Add<UI2DSprite>("NextLevel"));
        ctrl.progressSlider = Add<UISlider>("ProgressSlider");
        ctrl.progressSlider.thumb = Add<UI2DSprite>("Thumb", ctrl.progressSlider).transform;
        var reward = Add<SlimeRoad_Reward>("Reward");
        reward.rewardLabel_streak = Add<UILabel>("LabelStreak", reward);
        reward.rewardLabel_value = Add<UILabel>("LabelValue", reward);
        // The rise tween and its EndTween hook are added before MakePrefab, so every spawned
        // reward carries them. Only the end position and duration are set.
        var rise = reward.gameObject.AddComponent<TweenPosition>();
        rise.to = new Vector3(0, 200, 0);
        rise.duration = 1.5f;
        rise.onFinished.Add(new EventDelegate(reward, "EndTween"));
        ctrl.rewardPrefab = EngineHost.MakePrefab(reward.gameObject);
        ctrl.rewardsParent = new GameObject("Rewards").transform;

        // Shops, opened by their buttons: ball models and road styles (the second road from Helix level 5).
        ctrl.shops = new[] { RoadShop("ShopBalls", SlimeRoad_SelectItem_Type.Ball, 0), RoadShop("ShopRoads", SlimeRoad_SelectItem_Type.Road, 5) };
    }

    /// <summary>
    /// Builds one road part prefab on RoadLayer. The filter, collider and renderer are added only
    /// when a mesh is given, since a null Unity object tests false.
    /// </summary>
    static GameObject RoadPart(string name, SlimeRoad_Part_Type type, float speed, float length, Mesh mesh, Material mat)
    {
        var p = Add<SlimeRoad_Part>(name);
        p.gameObject.layer = RoadLayer;
        p.type = type;
        p.partSpeedProgress = speed;
        p.partLength = length;
        if (mesh)
        {
            p.mf = p.gameObject.AddComponent<MeshFilter>();
            p.mf.sharedMesh = mesh;
            p.mc = p.gameObject.AddComponent<MeshCollider>();
            p.mr = p.gameObject.AddComponent<MeshRenderer>();
            p.mr.sharedMaterial = mat;
        }
        Blank.Fill(p, p.gameObject);
        return EngineHost.MakePrefab(p.gameObject);
    }

    static GameObject RoadRing()
    {
        var ring = Add<SlimeRoad_Ring>("Ring");
        // The ring sits 0.2 above its origin. Its two models are empty children parented without
        // keeping world position, so they stay at the ring's local origin.
        ring.transform.position = new Vector3(0, 0.2f, 0);
        ring.models = new[] { new GameObject("SlimeRing"), new GameObject("CrystalRing") };
        foreach (GameObject m in ring.models) m.transform.SetParent(ring.transform, false);
        ring.crystalColor = new Color(0.4f, 0.8f, 1f);
        ring.particleRingTake = Add<SlimeRoad_ParticleRingTake>("ParticleRingTake", ring);
        // The take effect is a child of the ring holding two particle systems, each a child of the
        // effect.
        ring.particleRingTake.particleSystems = new[] { Add<ParticleSystem>("Drops", ring.particleRingTake), Add<ParticleSystem>("Sparks", ring.particleRingTake) };
        return EngineHost.MakePrefab(ring.gameObject);
    }

    // The target: an upright board across the road's end, a trigger that the ball flies into; its board slides left and
    // right, and the ball's distance from the board's centre when it hits picks the reward.
    static GameObject RoadTarget()
    {
        var target = Add<SlimeRoad_Target>("Target");
        var box = target.gameObject.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 0.5f, 0);
        // In local space the trigger spans x -1.5 to 1.5, y -0.5 to 1.5 and z -0.1 to 0.1, a thin
        // wall across the road.
        box.size = new Vector3(3, 2, 0.2f);
        box.isTrigger = true;
        target.tweenPos = Add<TweenPosition>("Board", target);
        target.tweenPos.from = new Vector3(-0.6f, 0, 0);
        target.tweenPos.to = new Vector3(0.6f, 0, 0);
        // The board ping-pongs between x -0.6 and 0.6, taking 1.5 seconds per leg.
        target.tweenPos.style = UITweener.Style.PingPong;
        target.tweenPos.duration = 1.5f;
        target.centerPoint = new GameObject("Center").transform;
        // The centre point is parented to the moving board, so it slides with the board.
        target.centerPoint.SetParent(target.tweenPos.transform, false);
        var blot = Add<Blot>("TargetBlot", target.tweenPos);
        blot.spriteRenderer = blot.gameObject.AddComponent<SpriteRenderer>();
        blot.blotSprites = new[] { BlankSprite("Blot") };
        // The blot is another child of the board and starts hidden.
        blot.gameObject.SetActive(false);
        target.blot = blot.transform;
        target.colorMaterial = Mat("Target");
        // The thresholds rise from 100 to 400 to 10000, and the payouts fall with them: PERFECT
        // pays 100 coins, GREAT pays 50 and GOOD pays 20.
        target.rewardInfos = new[]
        {
            new SlimeRoad_Target_Reward { distanceToResult = 100, textScore = "PERFECT!", money = 100, color = new Color(1f, 0.8f, 0f) },
            new SlimeRoad_Target_Reward { distanceToResult = 400, textScore = "GREAT!", money = 50, color = new Color(0.4f, 1f, 0.4f) },
            new SlimeRoad_Target_Reward { distanceToResult = 10000, textScore = "GOOD", money = 20, color = Color.white },
        };
        return EngineHost.MakePrefab(target.gameObject);
    }

    /// <summary>
    /// Builds a shop object that starts off and can only be turned on by its own button's lambda.
    /// It holds two item buttons with indices 0 and 1, each calling SelectThis.
    /// </summary>
    static GameObject RoadShop(string name, SlimeRoad_SelectItem_Type type, int unlockLevel)
    {
        var shop = new GameObject(name);
        shop.SetActive(false);
        Button("Btn" + name, null).onClick.Add(new EventDelegate(() => shop.SetActive(true)));
        for (int i = 0; i < 2; i++)
        {
            UIButton b = Button(name + "_Item" + i, shop.transform);
            var item = b.gameObject.AddComponent<SlimeRoad_SelectItem>();
            EventDelegate.Add(b.onClick, new EventDelegate(item, "SelectThis"));
            item.itemType = type;
            item.itemIndex = i;
            item.colorUnlocked = Color.white;
            item.colorLocked = Color.gray;
            item.spriteBall = b.GetComponent<UI2DSprite>();
            // Only item 1 can be locked, and only when unlockLevel is above 0. Item 0 never gets a
            // lock type.
            if (i > 0 && unlockLevel > 0) { item.type = SlimeRoad_SelectItem_LockType.LevelReached; item.unlockValue = unlockLevel; }
        }
        return shop;
    }

    /// <summary>
    /// Adds a disabled TweenScale to the given component's object. Several can stack on one object,
    /// as modelsParent gets three.
    /// </summary>
    static TweenScale ScaleTween(Component on, Vector3 from, Vector3 to, float duration)
    {
        var t = on.gameObject.AddComponent<TweenScale>();
        t.from = from;
        t.to = to;
        t.duration = duration;
        t.enabled = false;
        return t;
    }
}
