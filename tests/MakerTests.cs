// The slime maker and my slimes: a slime made in three stages, saved, played, listed and sold.
using UnityEngine;
using Xunit;

/// <summary>
/// Slimes are saved under UserSlime_&lt;n&gt;_ keys with CountUserSlimes as their count. Menu 4
/// lists them after the cup.
/// </summary>
public class MakerTests : GameTest
{
    SlimeMaker Maker => SlimeMaker.Instance;
    Material SlimeMaterial => ARGame.Instance.activeGameItem.GetComponent<SkinnedMeshRenderer>().material;

    // Menu 4, then the "make new" cup: the maker at stage 1.
    void OpenMaker()
    {
        // The menu is opened through a call line, then the cup's clone is clicked.
        Run("call ARSelect.ShowSelect_04", "click MakeNewCup(Clone)");
        Assert.Equal(StageMaking.S1_ChangeTexture, Maker.stage);
    }

    // A stage's progress with a finger held on the slime: about 5 s instead of 20.
    void SqueezeThroughStage(StageMaking next)
    {
        Run("touch 540 960", "frames 320", "release");
        Assert.Equal(next, Maker.stage);
    }

    [Fact]
    public void MadeSlimeIsSavedPlayedListedAndSold()
    {
        // Before any slime is made, the list holds only the cup.
        Run("call ARSelect.ShowSelect_04");
        Assert.Equal(1, Maker.userSlimesParent.childCount);
        OpenMaker();

        // Untouched, 300 frames fill about a quarter of the stage. A held touch of 250 frames then
        // finishes the other three quarters.
        Run("click Make_Texture_1", "frames 300");
        Assert.Equal(StageMaking.S1_ChangeTexture, Maker.stage);
        Assert.InRange(Maker.progressBarUI.fillAmount, 0.24f, 0.26f);
        Run("touch 540 960", "frames 20");
        Assert.True(ARGame.Instance.isTouch);
        Run("frames 230", "release");
        Assert.Equal(StageMaking.S2_ChangeColor, Maker.stage);
        Assert.Equal(6f, MeshDeformer.Instance.springForce);

        Run("click Make_Color_2", "frames 600");
        // Halfway through the untouched stage, 600 frames in, the colour is partly changed: blue
        // above 0.8, red between 0.3 and 0.4.
        Color half = SlimeMaterial.color;
        Assert.True(half.b > 0.8f && half.r < 0.4f && half.r > 0.3f, half.ToString());
        Run("frames 620");
        Assert.Equal(StageMaking.S3_AddObjects, Maker.stage);
        Assert.Equal(new Color(0, 0, 1), SlimeMaterial.color);

        Run("click Make_Item_2d_0", "frames 600");
        // Add-ins appear as the stage fills: 10 at 600 frames and 20 at its end.
        Assert.Equal(10, SwimmingObjectsController.Instance.GetCountItems());
        Run("frames 620");
        Assert.Equal(StageMaking.S4_Finished, Maker.stage);
        Assert.Equal(20, SwimmingObjectsController.Instance.GetCountItems());
        Assert.Equal(1, PlayerPrefs.GetInt("CountUserSlimes"));
        // The saved record holds texture 1, colour 2, item 0 and settings 1.
        Assert.Equal((1, 2, 0, 1), (PlayerPrefs.GetInt("UserSlime_0_Texture"), PlayerPrefs.GetInt("UserSlime_0_Color"),
            PlayerPrefs.GetInt("UserSlime_0_Item"), PlayerPrefs.GetInt("UserSlime_0_Settings")));
        Assert.Equal(1, PlayerPrefs.GetInt("Achieve_MakeSlime"));

        // Playing the made slime starts mode 4 and hides the maker.
        Run("click BtnPlayMySlime", "frames 3");
        Assert.Equal(4, ARGame.Instance.mode);
        Assert.True(ARGame.Instance.isStarted);
        Assert.False(ARSelect.Instance.makerContainer.activeSelf);

        // Another day: menu 4 lists it after the cup, and its sale pays 50 + 4·1 + 4·2 + 25 = 87, rounded to 90.
        Restart();
        Run("call ARSelect.ShowSelect_04");
        // The list holds the cup and the saved slime.
        Assert.Equal(2, Maker.userSlimesParent.childCount);
        Assert.Equal(3, ARSelect.Instance.boards_parent.childCount);
        UserSlime mine = Maker.userSlimesParent.GetChild(1).GetComponent<UserSlime>();
        Assert.Equal(new Color(0, 0, 1), mine.spriteUI.color);
        Assert.Equal(SwimmingObjectsController.Instance.items2d[0], mine.itemsUI[0].sprite2D);
        int coins = RewardedVideoController.Instance.currentCurrency;
        Run("click BtnSellSlime");
        // The sale price is shown as 90, and confirming adds exactly 90 coins.
        Assert.Equal("90", Maker.sellCostLabelUI.text);
        Run("click BtnSellYes");
        Assert.Equal(coins + 90, RewardedVideoController.Instance.currentCurrency);
        Assert.False(Maker.sellWindow.activeSelf);
        // Leaving menu 4 and coming back rebuilds the list, which no longer holds the sold slime.
        Run("call ARSelect.ShowSelect_01", "call ARSelect.ShowSelect_04");
        Assert.Equal(1, Maker.userSlimesParent.childCount);
    }

    [Fact]
    public void NoAddInEndsTheThirdStageAtOnce()
    {
        OpenMaker();
        Run("click Make_Texture_0");
        SqueezeThroughStage(StageMaking.S2_ChangeColor);
        Run("click Make_Color_0");
        SqueezeThroughStage(StageMaking.S3_AddObjects);
        // "None" ends stage 3 within one frame. The item is saved as −1 and no add-ins are made.
        Run("click Make_Item_2d_None", "frames 1");
        Assert.Equal(StageMaking.S4_Finished, Maker.stage);
        Assert.Equal(-1, PlayerPrefs.GetInt("UserSlime_0_Item"));
        Assert.Equal(0, SwimmingObjectsController.Instance.GetCountItems());
        Assert.True(Maker.btnPlay.activeSelf);
    }

    [Fact]
    public void GradientColourFadesInAndIsListedAsGradient()
    {
        OpenMaker();
        Run("click Make_Texture_0");
        SqueezeThroughStage(StageMaking.S2_ChangeColor);
        // Colour 5 on colour tab 1 is expected to use gradient 1 as the slime's main texture.
        Run("click MakeTab_colors_1", "click Make_Color_5", "frames 300");
        Sprite gradient = Maker.GetS2Gradient(1);
        Assert.Same(gradient.texture, SlimeMaterial.mainTexture);
        // After 300 frames the gradient has faded in to an alpha of 0.2–0.3.
        Assert.InRange(SlimeMaterial.color.a, 0.2f, 0.3f);
        SqueezeThroughStage(StageMaking.S3_AddObjects);
        Run("click Make_Item_2d_None", "frames 1", "call ARSelect.ShowSelect_04");
        UserSlime mine = Maker.userSlimesParent.GetChild(1).GetComponent<UserSlime>();
        Assert.True(mine.gradientSpriteUI.gameObject.activeSelf);
        Assert.Same(gradient, mine.gradientSpriteUI.sprite2D);
        // A gradient slime is listed with its gradient sprite shown and a white colour.
        Assert.Equal(Color.white, mine.spriteUI.color);
    }

    [Fact]
    public void LockedTextureShowsItsLockInsteadOfMaking()
    {
        OpenMaker();
        // Texture 4 on tab 2 is locked. Clicking it opens the shop lock dialog and starts no
        // progress, so stage 1 stays.
        Run("click MakeTab_textures_2", "click Make_Texture_4", "frames 10");
        Assert.True(RewardedVideoController.Instance.shopLockDialogUI.activeSelf);
        Assert.False(Maker.isProgress);
        Assert.Equal(StageMaking.S1_ChangeTexture, Maker.stage);
    }
}
