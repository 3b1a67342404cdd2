/*
 * Checks the daily gift and daily discount song handled by DailyRewardManager. It covers the gift
 * popup the first scene opens, claiming once, and how a saved claim string maps to the next day
 * index. It also covers resetting daily achievements and choosing, keeping and showing the
 * discount song once. Each test sets PlayerPrefs or manager flags and calls Reload so the manager
 * reads them again. It then checks the scene on top, private fields or the captured log.
 */
using System;
using Evvezo.PianoChallenge;
using UnityEngine;
using Xunit;

public class DailyRewardTests : GameTest
{
    [Fact]
    public void FirstSceneOpensTodaysGiftAndClaimGrantsItOnce()
    {
        // The first scene's start opens this popup, so it is already on top. Today's gift is 10
        // diamonds and 1 life, and tomorrow's is 15 diamonds with the lives label hidden.
        var popup = Assert.IsType<DailyRewardPopUp>(Top.controller);
        Assert.Contains("diamondsTodayText: +10", Log);
        Assert.Contains("livesTodayText: +1", Log);
        Assert.Contains("diamondsTomorrowText: +15", Log);
        Assert.False(Field<UILabel>(popup, "livesTomorrowText").gameObject.activeSelf);

        popup.Claim();

        Assert.Equal(ProjectConstants.Scenes.HomeUI, Top.scene);
        Assert.Equal(10, ProfileHelper.Instance.CurrentDiamond);
        Assert.Equal(1, ProfileHelper.Instance.CurrentLife);
        Assert.Contains("[Analytics] LogClaimDailyReward", Log);
        // A second claim and check on the same day must neither add diamonds nor reopen the popup.
        DailyRewardManager.Instance.ClaimToday();
        DailyRewardManager.Instance.CheckToday();
        Assert.Equal(10, ProfileHelper.Instance.CurrentDiamond);
        Assert.Equal(ProjectConstants.Scenes.HomeUI, Top.scene);

        // With no diamond table configured, reloading leaves nothing claimable.
        GameManager.Instance.GameConfigs.dailyrewardDiamonds = null;
        DailyRewardManager.Instance.Reload();
        Assert.False(DailyRewardManager.Instance.Claimable);
    }

    [Fact]
    public void OpeningThePopupResetsOnlyDailyAchievements()
    {
        // Only progress keys of daily achievements are zeroed, so first_win keeps its 2.
        PlayerPrefs.SetInt("achievement progress daily_battles", 4);
        PlayerPrefs.SetInt("achievement progress first_win", 2);
        DailyRewardManager.Instance.CheckToday();
        Assert.Equal(0, PlayerPrefs.GetInt("achievement progress daily_battles"));
        Assert.Equal(2, PlayerPrefs.GetInt("achievement progress first_win"));
    }

    [Theory]
    [InlineData(-1, 2, 3)]
    [InlineData(-3, 2, 0)]
    [InlineData(-1, 6, 0)]
    [InlineData(1, 2, 0)]
    public void SavedClaimGivesTheDayAndAClaim(int daysFromToday, int savedDay, int dayIndex)
    {
        // Saved as date text, an underscore and the last claimed day. For example, yesterday with
        // day 2 gives day 3, while a three-day gap, a future date or saved day 6 restart at 0.
        // Every case stays claimable.
        PlayerPrefs.SetString("DailyReward", Convert.ToString(DateTime.Now.AddDays(daysFromToday)) + "_" + savedDay);
        DailyRewardManager.Instance.Reload();
        Assert.Equal(dayIndex, DailyRewardManager.Instance.DayIndex);
        Assert.True(DailyRewardManager.Instance.Claimable);
    }

    [Fact]
    public void DiscountSongIsKeptForTheDayAndShownOnce()
    {
        var song = DailyRewardManager.Instance.DiscountSongToday;
        Assert.Contains(song.type, new[] { SongItemType.Hot, SongItemType.New });
        // Reload must read back the same song rather than pick again.
        DailyRewardManager.Instance.Reload();
        Assert.Equal(song.storeID, DailyRewardManager.Instance.DiscountSongToday.storeID);

        DailyRewardManager.Instance.TestDiscountPopup2();
        Assert.Equal(ProjectConstants.Scenes.DailyDiscountPopup, Top.scene);
        SceneManager.Instance.CloseScene();
        // Once the popup has been shown, a reload keeps that fact, so the second call opens
        // nothing.
        DailyRewardManager.Instance.Reload();
        DailyRewardManager.Instance.TestDiscountPopup2();
        Assert.NotEqual(ProjectConstants.Scenes.DailyDiscountPopup, Top.scene);
    }

    [Fact]
    public void TryShowTodayDiscountMarksTheSongShown()
    {
        DailyRewardManager.Instance.TryShowTodayDiscount();
        DailyRewardManager.Instance.Reload();
        DailyRewardManager.Instance.TestDiscountPopup2();
        Assert.NotEqual(ProjectConstants.Scenes.DailyDiscountPopup, Top.scene);
    }

    [Fact]
    public void BoughtAndNormalSongsAreNeverPicked()
    {
        var first = DailyRewardManager.Instance.DiscountSongToday;
        // A bought pick makes Reload give null, and only ResetDiscountSong picks again, skipping
        // every bought song.
        PlayerPrefs.SetInt("bought song " + first.storeID, 1);
        DailyRewardManager.Instance.Reload();
        Assert.Null(DailyRewardManager.Instance.DiscountSongToday);

        DailyRewardManager.Instance.ResetDiscountSong();
        var second = DailyRewardManager.Instance.DiscountSongToday;
        Assert.NotEqual(first.storeID, second.storeID);
        PlayerPrefs.SetInt("bought song " + second.storeID, 1);
        DailyRewardManager.Instance.ResetDiscountSong();
        Assert.Null(DailyRewardManager.Instance.DiscountSongToday);
    }

    [Fact]
    public void NotificationsOffLoadNoSongAndOpenTestPopup3()
    {
        DailyRewardManager.Instance.TestDiscountPopup3();
        Assert.NotEqual(ProjectConstants.Scenes.DailyDiscountPopup, Top.scene);

        // With this flag off, Reload loads no song, and TestDiscountPopup3 opens the popup, which
        // it did not do while the flag was on.
        DailyRewardManager.Instance.ShouldShowDiscount = false;
        DailyRewardManager.Instance.Reload();
        Assert.Null(DailyRewardManager.Instance.DiscountSongToday);
        DailyRewardManager.Instance.TestDiscountPopup3();
        Assert.Equal(ProjectConstants.Scenes.DailyDiscountPopup, Top.scene);
    }
}
