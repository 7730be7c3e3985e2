// The daily rewards window, with the internet time from a server on this machine (DateServer).
using System;
using System.Linq;
using Pet;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test sets the server's date through Open and restarts between days. PlayerPrefs carry the
/// streak across restarts.
/// </summary>
public class DailyRewardsTests : GameTest
{
    // 10:00 on a Monday, the device's local time (the game counts days from the internet date in local time).
    static readonly DateTime Monday = new DateTime(2020, 3, 2, 10, 0, 0, DateTimeKind.Local);
    /// <summary>
    /// A single server serves every test. Its flags would otherwise carry over from an earlier
    /// test, so the constructor clears them.
    /// </summary>
    readonly DateServer server = DateServer.Instance;

    public DailyRewardsTests() { server.Closed = server.NoDate = false; }

    static DailyRewardsController Rewards => DailyRewardsController.Instance;
    static int Coins => RewardedVideoController.Instance.currentCurrency;

    // The open button's click with the server at that time; the answer comes in real time.
    void Open(DateTime date)
    {
        // The server sends its Date in UTC, so the local Monday is converted before it is set.
        server.Date = date.ToUniversalTime();
        Host.Click(Host.Find("DailyRewardOpen"));
        // This waits up to 20000 frames, a millisecond apart, for either window, and fails the
        // test if neither shows. The extra frame lets the shown window settle.
        Until(() => Rewards.dailyRewardContainer.activeSelf || Rewards.offlineDialog.activeSelf, 20000, true);
        Host.Frames(1);
    }

    static void Claim()
    {
        Host.Click(Rewards.claimButton.gameObject);
        // ClaimToday is polled as the done condition until it returns true.
        Until(() => Rewards.ClaimToday(), 20000, true);
    }

    static void AssertActiveDay(int day)
    {
        // currentRewardDay counts from 0. Exactly one of the seven items may be highlighted, and
        // it must be that day's.
        Assert.Equal(day - 1, Rewards.currentRewardDay);
        Assert.Equal(new[] { day - 1 }, Enumerable.Range(0, 7).Where(i => Rewards.rewardItemsMono[i].activeBg.activeSelf));
        Assert.True(Rewards.claimButton.isEnabled);
    }

    [Fact]
    public void ClaimsDayOneThenDayTwoTheNextDay()
    {
        Open(Monday);
        AssertActiveDay(1);
        Assert.Equal("Day 1", Rewards.rewardItemsMono[0].dayLabel.text);
        // Opened again: the same seven items.
        Host.Click(Host.Find("DailyRewardClose"));
        Open(Monday);
        Assert.Equal(7, Rewards.rewardItemsContainer.transform.childCount);
        Claim();
        // Day 1 pays 100 coins. Its claim is saved under DailyRewardDay_0.
        Assert.Equal(100, Coins);
        Assert.False(Rewards.claimButton.GetComponent<Collider>().enabled);
        Assert.True(Rewards.rewardItemsMono[0].claimedBg.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("DailyRewardDay_0"));

        Restart();
        // The next calendar day makes day 2 active, which pays 150.
        Open(Monday.AddDays(1));
        AssertActiveDay(2);
        Claim();
        Assert.Equal(100 + 150, Coins);
    }

    [Fact]
    public void SameDayOpenStaysGreyed()
    {
        Open(Monday);
        Claim();
        Restart();
        // 10:00 plus 13 hours is 23:00 on the same local day. The claim stays greyed and no item
        // is highlighted.
        Open(Monday.AddHours(13));
        Assert.False(Rewards.claimButton.GetComponent<Collider>().enabled);
        Assert.DoesNotContain(Rewards.rewardItemsMono, item => item.activeBg.activeSelf);
    }

    [Fact]
    public void MissedDayResetsTheStreak()
    {
        Open(Monday);
        Claim();
        Restart();
        Open(Monday.AddDays(1));
        Claim();
        Restart();
        // Day 3 lands on Thursday, so Wednesday is skipped. The streak falls back to day 1 and the
        // day-2 key is removed.
        Open(Monday.AddDays(3));
        AssertActiveDay(1);
        Assert.False(PlayerPrefs.HasKey("DailyRewardDay_1"));
        Claim();
        Assert.Equal(100 + 150 + 100, Coins);
    }

    [Fact]
    public void SeventhDayPaysCrystalsAndTheWeekStartsAgain()
    {
        int crystals = Pet.CustomCurrencyData.Instance.currentValue;
        for (int day = 0; day < 7; day++)
        {
            Open(Monday.AddDays(day));
            Claim();
            Restart();
        }
        // Days 1 to 6 pay 2350 coins in all. Day 7 adds 100 crystals and no coins.
        Assert.Equal(100 + 150 + 250 + 400 + 600 + 850, Coins);
        Assert.Equal(crystals + 100, Pet.CustomCurrencyData.Instance.currentValue);
        Open(Monday.AddDays(7));
        // The eighth day starts the week again at day 1.
        AssertActiveDay(1);
    }

    [Fact]
    public void NoAnswerShowsTheOfflineDialog()
    {
        // Closed makes the proxy send requests to a port where nothing listens.
        server.Closed = true;
        Open(Monday);
        Assert.True(Rewards.offlineDialog.activeSelf);
        Assert.False(Rewards.dailyRewardContainer.activeSelf);
        Assert.Empty(Rewards.rewardItemsMono);
    }

    [Fact]
    public void TimeAndConnectionChecksAskTheServer()
    {
        bool called = false;
        // The callback must be called before CheckInternetConnectionCallback returns.
        Assert.True(InternetTime.CheckInternetConnectionCallback(() => called = true));
        Assert.True(called);
        server.Date = Monday.ToUniversalTime();
        Assert.Equal(Monday, InternetTime.GetInternetTimeFast().ToLocalTime());
        DateTime fast = default;
        InternetTime.GetInternetTimeFast(d => fast = d);
        Assert.Equal(Monday, fast.ToLocalTime());
        // An answer without a date: the callback still comes, with the local time.
        server.NoDate = true;
        fast = default;
        InternetTime.GetInternetTimeFast(d => fast = d);
        // Without a Date header the answer falls back to the local clock, so within a minute of
        // now is accepted.
        Assert.True((DateTime.Now - fast).Duration() < TimeSpan.FromMinutes(1));
        Assert.Equal(63718740000L, InternetTime.DateTimeToSeconds(new DateTime(2020, 3, 2, 10, 0, 0)));
        server.Closed = true;
        Assert.False(InternetTime.CheckInternetConnection());
    }
}
