// The helix tower: a round from the games menu's button to the last ring and to a death part, and their rules.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class HelixTests : GameTest
{
    // The player sees the tower: each ring but the last starts with a gap that ends at the ring's own 0° and spans 50° or
    // more; a part's forward points at its middle. The ball sits at 180° (-z); a drag turns the tower.
    static HelixGame G => HelixGame.Instance;
    static HelixBlock Next => G.blocks.First(b => !b.isThrow);
    static float Gap(HelixBlock ring) => ring.transform.eulerAngles.y - 25;
    static float Middle(HelixPart part) => part.transform.eulerAngles.y;
    static float Delta(float from, float to) => Mathf.Repeat(to - from + 180, 360) - 180;
    HelixBlock bouncedOn;

    void Start(int level)
    {
        PlayerPrefs.SetInt("HelixGame_CurrentLevel", level);
        Run("click Helix_BtnGame");
    }

    // A one-finger drag that brings the tower's angle `yaw` under the ball, in steps below the turning speed's limit.
    void Turn(float yaw)
    {
        float turn = Delta(yaw, 180), pixelsPerDegree = Screen.width * 60 / G.rotateSpeed;
        int steps = Mathf.CeilToInt(Mathf.Abs(turn) / 40), x0 = turn > 0 ? 100 : Screen.width - 100;
        for (int i = 0; i <= steps; i++) Run($"touch {x0 + Mathf.RoundToInt(turn * i / steps * pixelsPerDegree)} 900");
        Run("release", "frames 1");   // the lifted finger goes with the frame after
    }

    // The player: while the ball rises from a ring it turns that ring's gap under it; falling to the next ring, that ring's
    // gap too (a long fall), or with `bounce` the nearest basic part, to bounce on first.
    void Play(Func<bool> stop, bool bounce = false)
    {
        for (int frame = 0; frame < 5000 && G.isStarted; frame++)
        {
            if (G.ball.GetComponent<Rigidbody>().velocity.y > 0) bouncedOn = Next;
            if (stop()) return;
            float aim = Next.isLast ? 180 : bounce && bouncedOn != Next
                ? Next.partsInBlock.Where(p => !p.isDeath).Select(Middle).OrderBy(a => Mathf.Abs(Delta(a, 180))).First() : Gap(Next);
            if (Mathf.Abs(Delta(aim, 180)) < 1) Run("frames 1"); else Turn(aim);
        }
    }

    // Having passed `rings`, the ball bounces on a ring with a death part, which is turned under it.
    void Lose(int rings)
    {
        Play(() => G.blocksWasPassed >= rings && bouncedOn == Next && Next.partsInBlock.Any(p => p.isDeath), true);
        Turn(Middle(Next.partsInBlock.First(p => p.isDeath)));
        for (int frame = 0; frame < 120 && G.isStarted; frame++) Run("frames 1");
    }

    [Fact]
    public void RoundFromTheMenuButtonThroughTheRingsToTheLastIsWon()
    {
        int coins = RewardedVideoController.Instance.currentCurrency, crystals = Pet.CustomCurrencyData.Instance.currentValue;
        Run("click Helix_BtnGame");
        Assert.Equal((15, 10), (G.maxBlockInTower, G.blocks.Count));
        Play(() => G.blocksWasPassed == 1);
        Assert.Equal("+ 6", G.rewardsParent.GetComponentInChildren<UILabel>().text);

        Play(() => false);

        Assert.True(G.gameOverWindowWin.activeSelf);
        Assert.Equal("Level 1 Passed", G.winLabel.text);
        Assert.Equal(2, PlayerPrefs.GetInt("HelixGame_CurrentLevel"));
        Assert.Equal(crystals + 1, Pet.CustomCurrencyData.Instance.currentValue);
        Assert.Equal((14, coins + 14 * 6, 1f), (G.blocksWasPassed, RewardedVideoController.Instance.currentCurrency, G.progressBar.fillAmount));
    }

    [Fact]
    public void DeathPartLosesTheRoundWithItsPercentAndResetStartsAgain()
    {
        Run("click Helix_BtnGame");
        Lose(1);

        Assert.False(G.isStarted);
        Assert.True(G.gameOverWindowLose.activeSelf);
        Assert.Equal((int)(G.blocksWasPassed * 100f / 14) + "% Completed", G.percentLabel.text);
        Assert.False(G.secondChanceWindow.activeSelf);

        Run("click Helix_BtnReset", "frames 30");
        Assert.True(G.isStarted);
        Assert.False(G.gameOverWindowLose.activeSelf);
        Assert.Equal((0, 10, 1), (G.blocksWasPassed, G.blocks.Count, PlayerPrefs.GetInt("HelixGame_CurrentLevel", 1)));
        Assert.True(G.ball.transform.position.y > 0);
    }

    [Fact]
    public void TowerGrowsWithTheLevelAndHoldsTenRingsAtATime()
    {
        Start(12);
        Assert.Equal((21, 10, 8), (G.maxBlockInTower, G.blocks.Count, G.rewardPerBlock));
        float lowest = G.blocks.Last().transform.position.y;

        Play(() => G.blocksWasPassed == 1);
        Run("frames 1");

        Assert.Equal((10, 11), (G.blocks.Count, G.howManyBlockWasCreated));
        Assert.Equal(lowest - 3, G.blocks.Last().transform.position.y, 3);
    }

    [Fact]
    public void OneFingerDragTurnsTheTowerUpToItsSpeedLimit()
    {
        Start(1);
        Run("touch 540 900", "touch 594 900");          // a twentieth of the width: 20000° / 60 / 20
        Assert.Equal(16.67f, G.rotateObject.eulerAngles.y, 1);
        Run("touch 1000 900");                          // far more in a frame: 2700° / 60
        Assert.Equal(61.67f, G.rotateObject.eulerAngles.y, 1);
        Run("touch 200 900 1", "touch 700 900");        // a second finger: no turn
        Assert.Equal(61.67f, G.rotateObject.eulerAngles.y, 1);
    }

    [Fact]
    public void LongFallMakesTheBallImmortalAndItSmashesEvenADeathPart()
    {
        Start(10);
        Play(() => G.ball.isImmortal && Next.partsInBlock.Any(p => p.isDeath) && G.ball.transform.position.y > Next.transform.position.y + 2);
        HelixBlock ring = Next;
        HelixPart death = ring.partsInBlock.First(p => p.isDeath);
        int passed = G.blocksWasPassed;
        Turn(Middle(death));

        for (int frame = 0; frame < 60 && G.blocksWasPassed == passed; frame++) Run("frames 1");

        Assert.True(G.isStarted);
        Assert.NotNull(death.GetComponentInChildren<Blot>());
        Assert.True(ring.isThrow && ring.throwEffect.gameObject.activeSelf);
        Assert.Equal(passed + 1, G.blocksWasPassed);
    }

    [Fact]
    public void SecondChanceIsOfferedFromLevelThreeAfterMoreThanFiveRingsAndAVideoResumes()
    {
        Start(3);
        Lose(10);
        Assert.True(G.secondChanceWindow.activeSelf);
        HelixBlock ring = G.loseBlock;

        Run("frames 20", "click Helix_BtnSecondChance", "frames 30");
        Assert.True(G.isStarted);
        Assert.False(G.gameOverWindowLose.activeSelf || G.secondChanceWindow.activeSelf || G.helixSecondChanceTBI.available);
        Assert.DoesNotContain(ring.partsInBlock, p => p.isDeath);
        Assert.True(G.ball.transform.position.y > ring.transform.position.y + 0.5f);
    }
}
