// Coins and crystals that appear in a playing slime and go, the bonus stars' boosts and their restored time.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test but the last opens the slime Item_1_0_0 with a click first. The last one loads mode 3
/// through a call line instead.
/// </summary>
public class CoinsAndBonusTests : GameTest
{
    /// <summary>
    /// Unity's GetComponentsInChildren includes the controller's own transform and, by default,
    /// only active objects. Matching by name prefix also catches clone names that begin with "Coin"
    /// or "Crystal".
    /// </summary>
    static GameObject[] Spawned(string name) =>
        SwimmingObjectsController.Instance.GetComponentsInChildren<Transform>().Select(t => t.gameObject).Where(g => g.name.StartsWith(name)).ToArray();

    [Fact]
    public void CoinsAndCrystalsAppearAndGoAfterTheirTime()
    {
        Run("click Item_1_0_0");
        // The sets gather each distinct object seen over the whole run. An object alive for many
        // frames counts once, so the counts below are appearances, not how many are alive at one
        // time.
        var seen = new Dictionary<string, HashSet<GameObject>> { ["Coin"] = new HashSet<GameObject>(), ["Crystal"] = new HashSet<GameObject>() };
        GameObject first = null;
        float firstBorn = 0, firstGone = 0;
        for (int f = 0; f < 900; f++)
        {
            Run("frames 1");
            foreach (string name in seen.Keys) seen[name].UnionWith(Spawned(name));
            // The firstBorn check keeps the first coin from being replaced. Once that coin is
            // destroyed, Unity's == makes first equal null again, and the first == null check
            // alone would let a later coin be picked.
            if (first == null && firstBorn == 0 && seen["Coin"].Count > 0) { first = seen["Coin"].First(); firstBorn = Time.time; }
            // The bool conversion of a UnityEngine.Object turns false once it is destroyed. This
            // records the first frame on which the chosen coin is gone.
            if (firstBorn > 0 && firstGone == 0 && !first) firstGone = Time.time;
        }
        Assert.InRange(seen["Coin"].Count, 3, 6);
        Assert.InRange(seen["Crystal"].Count, 3, 6);
        // The chosen coin must live about five seconds of game time, within a tenth of a second
        // either way.
        Assert.InRange(firstGone - firstBorn, 4.9f, 5.1f);
    }

    [Fact]
    public void StarsStartTheirBonusesWhichEndAndBringThemBack()
    {
        // Both stars are clicked in one run, so the coin and crystal boosts run side by side for
        // these 60 frames.
        Run("click Item_1_0_0", "click BonusStar_X2_Coin", "click BonusStar_X2_Crystal", "frames 60");
        ARGame game = ARGame.Instance;
        Assert.True(game.isBonusActivate && game.X2_Spawn_Crystal);
        Assert.False(Host.Find("BonusStar_X2_Coin").activeSelf || Host.Find("BonusStar_X2_Crystal").activeSelf);
        // Both bars count down. After 60 frames they have lost between 0.5% and 2% of their
        // length.
        Assert.InRange(game.bonusBar.fillAmount, 0.98f, 0.995f);
        Assert.InRange(game.X2_Spawn_Crystal_Progress.fillAmount, 0.98f, 0.995f);

        // This is long enough for both boosts to end. The asserts below then expect the icons
        // hidden, the stars shown again and the saved timer at zero.
        Run("frames 7200");
        Assert.False(game.isBonusActivate || game.X2_Spawn_Crystal || game.bonusIcon.activeSelf || game.X2_Spawn_Crystal_Icon.activeSelf);
        Assert.True(Host.Find("BonusStar_X2_Coin").activeSelf && Host.Find("BonusStar_X2_Crystal").activeSelf);
        Assert.Equal(0f, PlayerPrefs.GetFloat("ARGame_Timer_Bonus"));
    }

    [Fact]
    public void MoneyBonusPaysTwiceAsFast()
    {
        Run("click Item_1_0_0", "touch 540 960", "frames 120", "release", "frames 2");
        int plain = RewardedVideoController.Instance.currentCurrency;
        Run("click BonusStar_X2_Coin", "touch 540 960", "frames 120", "release");
        int doubled = RewardedVideoController.Instance.currentCurrency - plain;
        // An equal 120-frame hold under the coin boost must earn double, within 2. For example,
        // plain = 30 allows 58 to 62.
        Assert.InRange(doubled, 2 * plain - 2, 2 * plain + 2);
    }

    [Fact]
    public void OpenRestoresTheBoostsTimeLeft()
    {
        // The saved state covers 600 frames of the coin boost. Restart keeps the same PlayerPrefs
        // file.
        Run("click Item_1_0_0", "click BonusStar_X2_Coin", "frames 600");
        Restart();
        // After the restart the boost stays off until the slime is opened again. Opening it
        // restores the time left and keeps the star hidden.
        Assert.False(ARGame.Instance.isBonusActivate);
        Run("click Item_1_0_0");
        Assert.True(ARGame.Instance.isBonusActivate);
        Assert.InRange(ARGame.Instance.timer_Bonus, 108f, 112f);
        Assert.False(Host.Find("BonusStar_X2_Coin").activeSelf);
    }

    [Fact]
    public void NothingSpawnsInMode3()
    {
        // The same 900 frames in which the first test sees three or more coins, so an empty result
        // here means nothing spawned.
        Run("call ARSelect.LoadGame_Mode3 false", "frames 900");
        Assert.True(ARGame.Instance.isStarted && ARGame.Instance.mode == 3);
        Assert.Empty(Spawned("Coin"));
        Assert.Empty(Spawned("Crystal"));
    }
}
