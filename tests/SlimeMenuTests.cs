// The slime menus: mode tabs, inner tabs with their items, and an item's click loading its slime.
using UnityEngine;
using Xunit;

/// <summary>
/// Menus are driven by named button clicks. The assertions read the loaded slime's renderer, the
/// singletons and PlayerPrefs.
/// </summary>
public class SlimeMenuTests : GameTest
{
    [Fact]
    public void ItemClickLoadsItsSlimeAndPlays()
    {
        // One item click opens Slime_Mint with Preset_1: spring force 6, 300 swimming items,
        // deformer and Cloth on, time scale 1, the game container shown, mode 1 saved and the time
        // counter set to InSlimeGame.
        Run("click BtnInnerTab_1_0", "click Item_1_0_1", "frames 3");
        GameObject slime = Host.Find("Slime");
        Assert.True(slime.activeInHierarchy);
        Assert.Equal("Slime_Mint", slime.GetComponent<SkinnedMeshRenderer>().sharedMaterial.name);
        Assert.Equal("Preset_1", SlimeSettings.Instance.currentSettings.name);
        Assert.Equal(6f, MeshDeformer.Instance.springForce);
        Assert.Equal(300, SwimmingObjectsController.Instance.GetCountItems());
        Assert.True(MeshDeformer.Instance.enabled && slime.GetComponent<Cloth>().enabled);
        Assert.True(ARGame.Instance.isStarted);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Host.Find("GameContainer").activeInHierarchy);
        Assert.False(Host.Find("SelectContainer").activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("mode"));
        Assert.Equal(TimeCounterType.InSlimeGame, TimeCounter.Instance.type);
    }

    [Fact]
    public void InnerTabShowsItsPageWithItsItemsAndIsReopenedNextTime()
    {
        // The chosen inner tab's page is shown, and it is shown again after a restart.
        Run("click BtnInnerTab_1_1");
        Assert.True(Host.Find("Page_1_1").activeInHierarchy);
        Assert.False(Host.Find("Page_1_0").activeSelf);
        Assert.Equal("Slime_Glitter", Host.Find("Item_1_1_0").GetComponent<UI2DSprite>().sprite2D.name);
        Restart();
        Assert.True(Host.Find("Page_1_1").activeInHierarchy);
        Assert.False(Host.Find("Page_1_0").activeSelf);
    }

    [Fact]
    public void Mode10ItemTakesItsMaterialFromTheSecondInnerTabs()
    {
        // The mode 10 item uses Slime_Cloud, and 10 is both the game mode and the saved
        // LastSelect.
        Run("click TabMode_10", "click Item_10_0_0");
        Assert.Equal("Slime_Cloud", Host.Find("Slime").GetComponent<SkinnedMeshRenderer>().sharedMaterial.name);
        Assert.Equal(10, ARGame.Instance.mode);
        Assert.Equal(10, PlayerPrefs.GetInt("LastSelect"));
    }

    [Fact]
    public void ANewSlimesItemsReplaceTheLastOnes()
    {
        // After the 300-item slime, Item_1_1_0 leaves exactly countSpawnItems2d sprite renderers,
        // all showing Star, so none of the earlier items remain.
        Run("click Item_1_0_1", "call ARSelect.ShowSelect_01", "click BtnInnerTab_1_1", "click Item_1_1_0", "frames 1");
        SpriteRenderer[] items = SwimmingObjectsController.Instance.GetComponentsInChildren<SpriteRenderer>();
        Assert.Equal(SlimeMaker.Instance.countSpawnItems2d, items.Length);
        Assert.All(items, r => Assert.Equal("Star", r.sprite.name));
    }

    [Fact]
    public void ASlimeWithoutItemsShowsNoneOfTheLastSlimes()
    {
        // After the 300-item slime, opening Item_1_0_0 leaves no items and no sprite renderers.
        Run("click Item_1_0_1", "call ARSelect.ShowSelect_01", "click Item_1_0_0", "frames 1");
        Assert.Equal(0, SwimmingObjectsController.Instance.GetCountItems());
        Assert.Empty(SwimmingObjectsController.Instance.GetComponentsInChildren<SpriteRenderer>());
    }
}
