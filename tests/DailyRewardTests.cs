using System;
using Evvezo.PianoChallenge;
using UnityEngine;
using Xunit;

public class DailyRewardTests : GameTest
{
    [Fact]
    public void FirstSceneOpensTodaysGiftAndClaimGrantsItOnce()
    {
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
        DailyRewardManager.Instance.ClaimToday();
        DailyRewardManager.Instance.CheckToday();
        Assert.Equal(10, ProfileHelper.Instance.CurrentDiamond);
        Assert.Equal(ProjectConstants.Scenes.HomeUI, Top.scene);
    }
}
