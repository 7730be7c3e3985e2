// The helix tower game's part of the main scene: controller, ring makers, colour themes, tower, ball, camera, UI and its menu button.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    static partial void BuildHelix()
    {
        HelixGame game = Add<HelixGame>("HelixGame");
        Transform world = Add<Transform>("Helix_Game", game), ui = Add<Transform>("Helix_GameUI", game);
        game.helixGameObj = world.gameObject;
        game.helixGameObjUI = ui.gameObject;
        Button("Helix_BtnGame", select.selectContainer.transform, game, "BtnGame");

        // A ring is 36 units of 10°: a gap of 5 to 7 units first (but on the last ring), then basic (3 to 8) and death (2 or 3) parts.
        BlockGenerator gen = Add<BlockGenerator>("Helix_BlockGenerator", game);
        gen.anglePerUnit = 10;
        gen.typePart_Properties = new[]
        {
            new TypePart_Properties { typePart = TypePart.Empty, minAngleUnit = 5, maxAngleUnit = 8 },
            new TypePart_Properties { typePart = TypePart.Basic, minAngleUnit = 3, maxAngleUnit = 9, material = Mat("HelixBasic", Color.white) },
            new TypePart_Properties { typePart = TypePart.Death, minAngleUnit = 2, maxAngleUnit = 4 }, // its material comes from the colour theme
        };
        gen.chanceValues = new[] { new ChanceValuesForRandomize(), new ChanceValuesForRandomize(), new ChanceValuesForRandomize() };
        HelixBlock block = Add<HelixBlock>("Block");
        block.timeDestroy = 1;
        block.throwEffect = Add<ParticleSystem>("ThrowEffect", block);
        block.throwEffect.gameObject.SetActive(false);
        gen.blockPrefab = EngineHost.MakePrefab(block.gameObject);
        Add<MeshGenerator>("Helix_MeshGenerator", game);

        ColorsSettings colors = Add<ColorsSettings>("Helix_ColorsSettings", game);
        Color[] hues = { new Color(0.2f, 0.6f, 1f), new Color(1f, 0.55f, 0.1f), new Color(0.45f, 0.85f, 0.3f), new Color(0.75f, 0.35f, 0.9f) };
        colors.colorSettings = hues.Select((c, i) => new ColorSetting
        {
            ballColor = c, towerColor = c, basicPartColor = Color.white, deathMaterial = Mat("HelixDeath" + i, Color.red),
            backgroudGradientColorTop = c, backgroudGradientColorBottom = Color.white,
        }).ToArray();
        colors.cylinderTowerMaterial = Mat("HelixTower", Color.white);

        // The tower turns about the y axis; its rings hang 3 apart from the top one at y 0. A drag across the screen turns it about 330°.
        game.rotateObject = Add<Transform>("Helix_Tower", world);
        game.cylinder = Add<MeshRenderer>("Helix_Cylinder", game.rotateObject).transform;
        game.cylinder.GetComponent<MeshRenderer>().sharedMaterial = colors.cylinderTowerMaterial;
        game.distanceBetweenBlocks = 3;
        game.offsetCheckHeight = -0.6f;
        game.rotateSpeed = 20000;
        game.maxRotateSpeed = 2700;

        // The ball (radius 0.25) falls onto the top ring, 1.25 from the axis at 180° (-z), over the first ring's parts.
        HelixBall ball = Add<HelixBall>("Helix_Ball", world);
        ball.transform.position = new Vector3(0, 1, -1.25f);
        ball.gameObject.AddComponent<Rigidbody>();
        ball.gameObject.AddComponent<SphereContacts>().radius = 0.25f;
        MeshRenderer ballMesh = Add<MeshRenderer>("Helix_BallMesh", ball);
        ballMesh.sharedMaterial = Mat("HelixBall", Color.white);
        ball.tweenScale = ballMesh.gameObject.AddComponent<TweenScale>();
        ball.tweenScale.from = new Vector3(1.2f, 0.7f, 1.2f);
        ball.tweenScale.duration = 0.2f;
        ball.tweenScale.enabled = false;
        (ball.forceUp, ball.flyDistanceStartRed, ball.flyDistanceEndRed, ball.maxVelocityMagnitude) = (250, 5, 8, 12);
        (ball.pf_startSize, ball.pf_endSize) = (0.2f, 0.6f);
        Blot blot = Add<Blot>("Blot");
        blot.spriteRenderer = blot.gameObject.AddComponent<SpriteRenderer>();
        blot.blotSprites = new[] { BlankSprite("Blot") };
        ball.blotPrefab = EngineHost.MakePrefab(blot.gameObject);
        game.ball = ball;
        HelixCamera cam = Add<HelixCamera>("Helix_Camera", world);
        cam.transform.position = new Vector3(0, 4, -8);
        cam.ball = ball.transform;
        cam.heightOffset = 3;
        game.fireworksParticles = new[] { Add<ParticleSystem>("Helix_Fireworks", world) };
        game.musicClips = new[] { Clip("HelixMusic") };

        // The "+ N" labels that fly off and go at their tween's end.
        game.rewardsParent = Add<Transform>("Helix_Rewards", ui);
        HelixReward reward = Add<HelixReward>("Helix_Reward");
        reward.rewardLabel = reward.gameObject.AddComponent<UILabel>();
        reward.tweenPos = reward.gameObject.AddComponent<TweenPosition>();
        reward.tweenPos.enabled = false;
        EventDelegate.Add(reward.tweenPos.onFinished, new EventDelegate(reward, "EndTween"));
        (reward.minEndPosition, reward.maxEndPosition) = (new Vector2(-150, 150), new Vector2(150, 300));
        game.rewardPrefab = EngineHost.MakePrefab(reward.gameObject);
        Tab music = Button("Helix_BtnMusic", ui, game, "BtnMusic").gameObject.AddComponent<Tab>();
        (music.spriteOn, music.spriteOff) = (BlankSprite("MusicOn"), BlankSprite("MusicOff"));
        game.btnMusic = music.gameObject;

        // The windows.
        Transform lose = Add<Transform>("Helix_LoseWindow", ui), win = Add<Transform>("Helix_WinWindow", ui);
        game.gameOverWindowLose = lose.gameObject;
        game.percentLabel = Add<UILabel>("Helix_PercentLabel", lose);
        Button("Helix_BtnReset", lose, game, "BtnReset");
        game.gameOverWindowWin = win.gameObject;
        game.winLabel = Add<UILabel>("Helix_WinLabel", win);
        game.winTweenPos = game.winLabel.gameObject.AddComponent<TweenPosition>();
        game.winTweenPos.from = new Vector3(0, -200, 0);
        game.winTweenAlpha = game.winLabel.gameObject.AddComponent<TweenAlpha>();
        game.winTweenAlpha.from = 0;
        game.winTweenPos.enabled = game.winTweenAlpha.enabled = false;
        Button("Helix_BtnNext", win, game, "ResetGameAfterWin");

        // The second chance: a video within the timer's five seconds. Its time-based item stays active, so that it reads its
        // waiting time at start.
        Transform chance = Add<Transform>("Helix_SecondChanceWindow", ui);
        game.secondChanceWindow = chance.gameObject;
        HelixSecondChanceTBI tbi = game.helixSecondChanceTBI = Add<HelixSecondChanceTBI>("Helix_SecondChance", game);
        tbi.waitingTime = 600;
        Button("Helix_BtnSecondChance", chance, tbi, "ShowUserDialog");
        Button("Helix_BtnNoThanks", chance, game, "SecondChanceDeclined");
        game.tweenFill = Add<UI2DSprite>("Helix_SecondChanceTimer", chance).gameObject.AddComponent<TweenFill>();
        (game.tweenFill.to, game.tweenFill.duration, game.tweenFill.enabled) = (0, 5, false);
        EventDelegate.Add(game.tweenFill.onFinished, new EventDelegate(game, "SecondChanceDeclined"));

        foreach (Transform t in new[] { lose, win, chance, world, ui }) t.gameObject.SetActive(false);
    }
}
