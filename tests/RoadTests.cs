// The slime road game: from the button through the road to the target, a flying stretch, and their rules.
using System.Linq;
using UnityEngine;
using Xunit;
using State = SlimeRoad_Controller_State;

public class RoadTests : GameTest
{
    static SlimeRoad_Controller Road => SlimeRoad_Controller.Instance;
    static Transform Ball => SlimeRoad_Ball.Instance.transform;

    // A tap at x (pixels; the screen is 1080 wide), or a finger held there.
    void Tap(int x = 540) => Run("touch " + x + " 500", "release");

    [Fact]
    public void Level1_FromTheButtonThroughTheRoadToTheTargetsReward()
    {
        int coins = RewardedVideoController.Instance.currentCurrency;
        Run("click BtnSlimeRoad", "frames 120");
        Assert.Null(EngineHost.FindAny("ARSelect"));
        // Get ready: nothing moves before the tap.
        Assert.Equal(State.S0_GetReady, Road.state);
        Assert.Equal(Vector3.zero, Ball.position);
        Assert.Equal(0, Road.currentScore);
        Assert.Equal("1", Road.labelCurLevel.text);
        Assert.Equal("2", Road.labelNextLevel.text);

        Tap();
        Assert.Equal(State.S1_Jumping, Road.state);
        Until(() => Road.state == State.S5_JumpInTarget, 1200);
        // Rings on the ball's way were taken: score, and the bar against the goal.
        Assert.True(Road.currentScore > 0);
        Assert.Equal((float)Road.currentScore / Road.scoreToEndLevel, Road.progressBar.fillAmount, 3);

        // The ball flies into the board; Unity reports the trigger as it reaches it.
        var target = SlimeRoad_Target.Instance;
        Until(() => Ball.position.z >= target.transform.position.z, 300);
        Run("collide Ball Target(Clone)");
        Assert.Equal(State.S6_End, Road.state);
        var popup = Host.Find("Reward(Clone)").GetComponent<SlimeRoad_Reward>();
        SlimeRoad_Target_Reward reward = target.rewardInfos.Single(r => r.textScore == popup.rewardLabel_streak.text);
        Assert.Equal("+ " + reward.money, popup.rewardLabel_value.text);
        Assert.Equal(coins + reward.money, RewardedVideoController.Instance.currentCurrency);
        Assert.Equal(2, PlayerPrefs.GetInt("SlimeRoad_Controller_CurrentLevel"));

        Tap();
        Assert.Equal(State.S0_GetReady, Road.state);
        Assert.Equal("2", Road.labelCurLevel.text);

        // Back to the menu: the road scene gives way to it.
        Run("click BtnRoadMenu", "frames 1");
        Assert.NotNull(EngineHost.FindAny("ARSelect"));
        Assert.Null(EngineHost.FindAny("SlimeRoad_Controller"));
    }

    [Fact]
    public void Level4_FliesThroughAStretchWhereEachCrystalRingAddsOne()
    {
        PlayerPrefs.SetInt("SlimeRoad_Controller_CurrentLevel", 4);
        Run("click BtnSlimeRoad", "frames 3");
        Assert.False(Road.isLastBasicRoad);
        Tap();
        Until(() => Road.state == State.S3_Fly, 900);

        var rings = SlimeRoad_RoadGenerator.Instance.parts.Where(p => p.ring).Select(p => p.ring).ToList();
        int crystalRings = rings.Count(r => r.type == SlimeRoad_Ring_Type.Crystal);
        int crystals = Pet.CustomCurrencyData.Instance.currentValue, score = Road.currentScore;
        Assert.True(crystalRings > 0);
        Until(() => Ball.position.y > 1f, 120);

        Until(() => Road.state == State.S4_EndFly, 600);
        Until(() => Road.state == State.S1_Jumping, 300);
        Assert.Equal(crystals + crystalRings, Pet.CustomCurrencyData.Instance.currentValue);
        Assert.Equal(score + rings.Count - crystalRings, Road.currentScore);
        Assert.Equal(SlimeRoad_Part_Type.StartJump, SlimeRoad_Ball.Instance.curPart.type);
    }

    [Fact]
    public void ARingMissedBreaksAndScoresNothing()
    {
        Run("click BtnSlimeRoad", "frames 3");
        // The finger held at the right edge steers the ball to the road's edge, clear of the rings in its middle.
        Run("touch 1080 500");
        Assert.Equal(State.S1_Jumping, Road.state);
        var parts = SlimeRoad_RoadGenerator.Instance.parts;
        SlimeRoad_Part ringPart = parts.First(p => p.ring);
        SlimeRoad_Ring ring = ringPart.ring;
        int after = parts.IndexOf(ringPart) + 1;
        Until(() => parts.IndexOf(SlimeRoad_Ball.Instance.curPart) > after, 600);
        Assert.Equal(1f, Road.currentRotationValue);
        Run("frames 30");
        Assert.True(ring == null);
        Assert.Equal(0, Road.currentScore);
    }

    [Fact]
    public void ShopsChangeTheBallModel_ALockedRoadStyleRefuses()
    {
        Run("click BtnSlimeRoad", "frames 3", "click BtnShopBalls", "click ShopBalls_Item1");
        Assert.True(SlimeRoad_Ball.Instance.models[1].activeSelf);
        Assert.False(SlimeRoad_Ball.Instance.models[0].activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("SlimeRoad_Ball_LastModel"));
        Assert.False(Host.Find("ShopBalls").activeSelf);

        // The second road style waits for Helix level 5.
        Run("click BtnShopRoads", "click ShopRoads_Item1");
        Assert.True(Host.Find("ShopRoads").activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("SlimeRoad_ColorSettings_CurrentRoad"));
    }
}
