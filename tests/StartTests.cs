// The host program builds the main scene and its start opens the menu last saved under "LastSelect".
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FirstStartOpensMenu1AndWaitsForASlime()
    {
        // With no input, start pauses time (timeScale 0), shows only menu 1 with the slime hidden,
        // and saves 1.
        Run("frames 60");
        Assert.True(Host.Find("Select_1").activeInHierarchy);
        Assert.False(Host.Find("Select_10").activeSelf);
        Assert.False(Host.Find("Slime").activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("LastSelect"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("LastSelect = 1", Run("prefs"));
    }

    [Fact]
    public void NextStartReopensTheSavedMenu()
    {
        Run("click TabMode_10");
        // Restart keeps PlayerPrefs, so the tab clicked before it decides the menu that opens
        // after it.
        Restart();
        Assert.True(Host.Find("Select_10").activeInHierarchy);
        Assert.False(Host.Find("Select_1").activeSelf);
    }

    [Fact]
    public void UnknownSavedMenuOpensMenu1()
    {
        // A saved 7 falls back to menu 1, and 1 overwrites the stored value.
        PlayerPrefs.SetInt("LastSelect", 7);
        Restart();
        Assert.True(Host.Find("Select_1").activeInHierarchy);
        Assert.Equal(1, PlayerPrefs.GetInt("LastSelect"));
    }
}
