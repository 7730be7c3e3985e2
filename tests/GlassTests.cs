// The glass game: a drawn line, the pour, the glass filled or lost; the next level and the shop.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The level is saved under HG_Controller_CurrentLevel. Unset, GetInt reads 0.
/// </summary>
public class GlassTests : GameTest
{
    HG_Controller Ctl => HG_Controller.Instance;
    HG_WaterController Water => HG_WaterController.Instance;

    // A finger drawn across the screen, moving, then lifted.
    void DrawLine()
    {
        // Nine touches run from (200,600) to (840,760) in steps of (80,20). The first test expects
        // eight children on the drawn curve.
        for (int i = 0; i <= 8; i++) Run($"touch {200 + 80 * i} {600 + 20 * i}");
        Run("release");
    }

    [Fact]
    public void LineStartsThePourThatFillsTheGlassAndWinsThenLevel2Loads()
    {
        Run("click HG_BtnGame");
        Assert.Equal("Level 1", Ctl.labelLevel.text);
        DrawLine();
        Assert.Equal(8, HG_Draw.Instance.curCurve.transform.childCount);
        Assert.True(Water.isPour);
        Run("frames 15");
        // After 15 frames the tutorial has faded below 0.7 alpha. After 60 more it is destroyed,
        // which Unity's == reports as null.
        Assert.True(HG_Tutorial.Instance.GetComponent<UIWidget>().alpha < 0.7f);
        Run("frames 60");
        Assert.True(HG_Tutorial.Instance == null);
        Assert.True(Ctl.gameOverWindowWin.activeSelf);
        Assert.False(Ctl.gameOverWindowLose.activeSelf);
        // The win saves the next level, 2, as soon as the win window shows.
        Assert.Equal(2, PlayerPrefs.GetInt("HG_Controller_CurrentLevel"));
        Run("frames 180");
        Assert.False(Water.isPour);
        // All 30 drops of level 1 are simulated when the pour ends.
        Assert.Equal(30, Water.drops.Count(d => d.GetComponent<Rigidbody2D>().simulated));

        Run("click HG_BtnNextLevel");
        Assert.Equal("Level 2", Ctl.labelLevel.text);
        Assert.Equal(1, Ctl.levelParent.childCount);
        // The level 2 glass sits at (1,1,0); the lose test expects level 1's at (0,1,0) after a
        // restart.
        Assert.Equal(new Vector3(1, 1, 0), Ctl.glass.transform.position);
        Assert.Equal(20, Water.maxDrop);
        // Level 1 poured 30 drops; all are back in the pool, though level 2 uses 20.
        Assert.All(Water.drops, d => Assert.False(d.GetComponent<Rigidbody2D>().simulated));
        Assert.True(HG_Draw.Instance.isDrawEnabled && HG_Draw.Instance.curCurve == null);
    }

    [Fact]
    public void GlassPushedPastItsBorderLoses()
    {
        Run("click HG_BtnGame");
        DrawLine();
        // A sideways impulse of 30 on the level's glass pushes it past its border within 10
        // frames.
        Run("call HG_Glass_1.AddForce 30,0 Impulse", "frames 10");
        Assert.True(Ctl.gameOverWindowLose.activeSelf);
        Assert.False(Ctl.gameOverWindowWin.activeSelf);
        // A loss saves no level, so the unset key still reads 0.
        Assert.Equal(0, PlayerPrefs.GetInt("HG_Controller_CurrentLevel"));
        Run("click HG_BtnRestart");
        Assert.False(Ctl.gameOverWindowLose.activeSelf);
        Assert.Equal(new Vector3(0, 1, 0), Ctl.glass.transform.position);
        Assert.True(HG_Draw.Instance.isDrawEnabled);
    }

    [Fact]
    public void PastTheLastLevelLevel1ComesAgain()
    {
        // A saved level of 3 shows "Level 1".
        PlayerPrefs.SetInt("HG_Controller_CurrentLevel", 3);
        Run("click HG_BtnGame");
        Assert.Equal("Level 1", Ctl.labelLevel.text);
    }

    [Fact]
    public void ShopColorDropRecoloursDropsAndTubeAndIsKept()
    {
        Run("click HG_BtnGame", "click HG_BtnShop", "click HG_ShopTab_1");
        Assert.True(HG_Shop.Instance.pages[1].activeSelf && !HG_Shop.Instance.pages[0].activeSelf);
        Run("click HG_ColorDrop_1");
        Color[] preset = Water.colorsPresets[1].colors;
        // Each drop's colour must be one of preset 1's colours.
        Assert.All(Water.drops, d => Assert.Contains(d.GetComponentInChildren<SpriteRenderer>().color, preset));
        // The tube's sprite runs through the three colours, one tween after another, and round again.
        HG_TubeSprite tube = Ctl.tube.tubeSprites[0];
        // Only red and green are compared, within 0.05.
        void Near(Color a, Color b) => Assert.True(Mathf.Abs(a.r - b.r) < 0.05f && Mathf.Abs(a.g - b.g) < 0.05f, a + " " + b);
        // The timings imply a tween of 60 frames: 0→1 over frames 0–60, 1→2 over 60–120, 2→0 over
        // 120–180. The checks fall at 30, 150 and 210, each halfway through a tween.
        Run("frames 30");
        Near(Color.Lerp(preset[0], preset[1], 0.5f), tube.spriteRenderer.color);
        Run("frames 120");
        Near(Color.Lerp(preset[2], preset[0], 0.5f), tube.spriteRenderer.color);
        Run("frames 60");
        Near(Color.Lerp(preset[0], preset[1], 0.5f), tube.spriteRenderer.color);
        // Picking colour drop 1 selects shop item 3 and deselects item 2.
        Assert.True(HG_Shop.Instance.items[3].selectedObj.activeSelf && !HG_Shop.Instance.items[2].selectedObj.activeSelf);

        Restart();
        Run("click HG_BtnGame");
        // After a restart the drops take the saved preset's colours again.
        Assert.All(HG_WaterController.Instance.drops, d => Assert.Contains(d.GetComponentInChildren<SpriteRenderer>().color, preset));
    }

    [Fact]
    public void TapThatDrawsNothingIsNoTry()
    {
        // A touch and release at one point draws nothing. Drawing stays enabled and the tutorial
        // stays on, and the line after it still starts the pour.
        Run("click HG_BtnGame", "touch 540 900", "release");
        Assert.True(HG_Draw.Instance.isDrawEnabled);
        Assert.Null(HG_Draw.Instance.curCurve);
        Assert.False(Water.isPour);
        Assert.True(HG_Tutorial.Instance.enabled);
        DrawLine();
        Assert.True(Water.isPour);
    }
}
