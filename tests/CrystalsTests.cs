// Crystals, locked items (crystals, coins Simple, coins Shop) and the crystals-for-a-video item.
using System;
using Pet;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts from the install's start balance of 50 crystals. Where a test needs more, it
/// adds them first.
/// </summary>
public class CrystalsTests : GameTest
{
    static CustomCurrencyData Crystals => CustomCurrencyData.Instance;
    static RewardedVideoController Coins => RewardedVideoController.Instance;
    static LockItem Item(string name) => Host.Find(name).GetComponent<LockItem>();
    static bool Active(string name) => Host.Find(name).activeSelf;
    /// <summary>
    /// One frame after the click lets the clicked UI react before the asserts read it.
    /// </summary>
    static void Click(string name) { Host.Click(Host.Find(name)); Host.Frames(1); }

    [Fact]
    public void BalanceIsKeptShownAndPulsed()
    {
        // The start bonus comes once per install, without a sound.
        Assert.Equal(50, Crystals.currentValue);
        // The start bonus plays no sound. The AddCustomCurrency call below must then play one and
        // pulse the label.
        Assert.False(Crystals.GetComponent<AudioSource>().isPlaying);
        Crystals.AddCustomCurrency(100);
        Transform label = Host.Find("CrystalsLabel").transform;
        Assert.Equal("150", Host.Find("CrystalsValue").GetComponent<UILabel>().text);
        // Right after the add, the label is scaled above 1.2. Thirty frames later it is back to 1,
        // to three decimals.
        Assert.True(label.localScale.x > 1.2f);
        Assert.True(Crystals.GetComponent<AudioSource>().isPlaying);
        Host.Frames(30);
        Assert.Equal(1f, label.localScale.x, 3);
        Restart();
        // The balance survives a restart through PlayerPrefs.
        Assert.Equal(150, Crystals.currentValue);
    }

    [Fact]
    public void CrystalItemIsBoughtAndStaysUnlocked()
    {
        // 50 + 100 = 150 crystals. Paying the price of 100 leaves the 50 asserted after the
        // purchase.
        Crystals.AddCustomCurrency(100);
        Click("Item_Crystals");
        Assert.True(Active("CC_BuyDialog"));
        Assert.Equal("100", Host.Find("CC_BuyPrice").GetComponent<UILabel>().text);
        Click("CC_BuyYes");
        Assert.Equal(50, Crystals.currentValue);
        Assert.False(Active("CC_BuyDialog"));
        Assert.False(Active("Item_Crystals_Lock"));
        Restart();
        Assert.False(Item("Item_Crystals").isLocked);
        Assert.False(Active("Item_Crystals_Lock"));
    }

    [Fact]
    public void TooFewCrystalsBuyNothing()
    {
        // With only the starting 50 against the price of 100, the no-crystals dialog opens instead
        // of the buy dialog.
        Click("Item_Crystals");
        Assert.True(Active("CC_NoCrystalsDialog"));
        Assert.False(Active("CC_BuyDialog"));
        // SpinRoulette refuses a cost above the balance and leaves the balance alone. A cost equal
        // to the balance is accepted: 50 − 50 = 0.
        Assert.False(CustomCurrencyController.Instance.SpinRoulette(100));
        Assert.Equal(50, Crystals.currentValue);
        Assert.True(Item("Item_Crystals").isLocked);
        Assert.True(CustomCurrencyController.Instance.SpinRoulette(50));
        Assert.Equal(0, Crystals.currentValue);
    }

    [Fact]
    public void SimpleItemUnlocksForAVideo()
    {
        Click("Item_CoinsSimple");
        Assert.True(Active("SimpleLockDialog"));
        Click("SimpleLockYes");
        Assert.False(Active("SimpleLockDialog"));
        Assert.False(Item("Item_CoinsSimple").isLocked);
        // The unlock is saved in PlayerPrefs as 1 under LockItem_902.
        Assert.Equal(1, PlayerPrefs.GetInt("LockItem_902"));
    }

    [Fact]
    public void ShopItemIsDeniedUntilTheCoinsCoverIt()
    {
        // 200 coins against a price of 300: the purchase is refused with a sound, the dialog
        // stays, and nothing is charged.
        Coins.AddCurrency(200);
        Click("Item_CoinsShop");
        Assert.Equal("300", Host.Find("ShopPriceLabel").GetComponent<UILabel>().text);
        Click("ShopLockYes");
        Assert.True(Coins.GetComponent<AudioSource>().isPlaying);
        Assert.True(Active("ShopLockDialog"));
        Assert.True(Item("Item_CoinsShop").isLocked);
        Assert.Equal(200, Coins.currentCurrency);
        // The balance is now 400, which covers the price. 400 − 300 leaves 100 and the item
        // unlocks.
        Coins.AddCurrency(200);
        Click("ShopLockYes");
        Assert.Equal(100, Coins.currentCurrency);
        Assert.False(Item("Item_CoinsShop").isLocked);
        Assert.False(Active("ShopLockDialog"));
    }

    [Fact]
    public void TimeBasedItemGivesCrystalsForAVideoThenWaitsItsTime()
    {
        Assert.True(Active("CrystalsTBI_Available"));
        Click("CrystalsTBI");
        Assert.True(Active("CC_RewardDialog"));
        Click("CC_RewardYes");
        // The reward is 100 crystals on top of the start balance: 50 + 100 = 150.
        Assert.Equal(150, Crystals.currentValue);
        Assert.False(Active("CC_RewardDialog"));
        Assert.False(Active("CrystalsTBI_Available"));
        Restart();
        // Still within its waiting time after the restart, the click opens no dialog and plays the
        // coins' sound.
        Click("CrystalsTBI");
        Assert.False(Active("CC_RewardDialog"));
        Assert.True(Coins.GetComponent<AudioSource>().isPlaying);
        // Taken an hour and a second ago (waitingTime 3600 s): available again.
        PlayerPrefs.SetString("TimeBasedItem_CrystalsTBI", DateTime.Now.AddSeconds(-3601).ToBinary().ToString());
        // The restart makes the game read the back-dated time just saved.
        Restart();
        Assert.True(Active("CrystalsTBI_Available"));
        Click("CrystalsTBI");
        Assert.True(Active("CC_RewardDialog"));
    }
}
