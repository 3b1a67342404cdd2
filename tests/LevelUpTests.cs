/*
 * Checks the level-up popup, opened through OpenPopup with a list of reached levels. It grants
 * each level's diamonds, lists unlocked songs and moves to the next level on collect. Once the
 * levels are used up, it chooses where to go next. The tests also cover an empty list, the
 * hand-off to the first daily reward, and whether a listed song starts play when it is free,
 * bought or still has free plays.
 */
using System.Collections.Generic;
using Evvezo.PianoChallenge;
using UnityEngine;
using Xunit;

public class LevelUpTests : GameTest
{
    /// <summary>
    /// Each argument is one reached level, and the popup takes them in the order given.
    /// </summary>
    static void Open(params int[] levels) => SceneManager.Instance.OpenPopup(ProjectConstants.Scenes.LevelUpPopUp, new List<int>(levels));

    /// <summary>
    /// Reads the private grid of the popup on top and returns the song view at that child position.
    /// </summary>
    static SongItemViewLite SongItem(int index) => Field<Transform>(Top.controller, "grid").GetChild(index).gameObject.GetComponent<SongItemViewLite>();

    [Fact]
    public void LevelUpShowsRewardAndSongsThenTheNextLevelThenReplays()
    {
        PlayerPrefs.SetInt("user exp", 300);
        BattleManager.Instance.JoinBattle();
        Open(2, 3);
        var popup = (PopUpLevelUpScene)Top.controller;
        Assert.Contains("[Audio] audioSource plays levelUpSound", Log);
        Assert.Contains("lblRuby: +5", Log);
        // The ruby reward is added when the popup opens, before any collect.
        Assert.Equal(5, ProfileHelper.Instance.CurrentDiamond);
        Assert.Contains("lblLevel: 2", Log);
        Assert.True(Field<UILabel>(popup, "lblLevelUnlock").gameObject.activeSelf);
        Assert.Equal(3, Field<Transform>(popup, "grid").childCount);
        Assert.Contains("lblName: Moonlight Sonata\nlblPlayCount: 3", Log);

        // With level 3 still queued, collect keeps the same popup and shows level 3's reward.
        popup.OnClickCollect();
        Assert.Same(popup, Top.controller);
        Assert.Contains("lblRuby: +10", Log);
        BattleManager.Instance.goingToBattle = true;
        popup.OnKeyBack();
        Assert.Equal(ProjectConstants.Scenes.JoinRoom, Top.scene);
    }

    [Fact]
    public void CollectOpensTheFirstDailyRewardOnlyWhenFirstTimeAndClaimable()
    {
        BattleManager.Instance.goingToBattle = false;
        // Closes the daily reward popup that the base constructor left on top, so collect lands on
        // HomeUI.
        SceneManager.Instance.CloseScene();
        Open(5);
        Assert.False(Field<UILabel>(Top.controller, "lblLevelUnlock").gameObject.activeSelf);
        ((PopUpLevelUpScene)Top.controller).OnClickCollect();
        Assert.Equal(ProjectConstants.Scenes.HomeUI, Top.scene);

        // Collect opens the daily reward only while IsFirstTime is set and a reward is claimable.
        // After the claim, setting the flag again is not enough.
        DailyRewardManager.Instance.IsFirstTime = true;
        Open(5);
        ((PopUpLevelUpScene)Top.controller).OnClickCollect();
        var daily = Assert.IsType<DailyRewardPopUp>(Top.controller);
        daily.Claim();
        DailyRewardManager.Instance.IsFirstTime = true;
        Open(5);
        ((PopUpLevelUpScene)Top.controller).OnClickCollect();
        Assert.Equal(ProjectConstants.Scenes.HomeUI, Top.scene);
    }

    [Fact]
    public void EmptyLevelListClosesAtOnceAndCollectDoesNothing()
    {
        var opened = SceneManager.Instance.Opened.Count;
        Open();
        Assert.Equal(opened, SceneManager.Instance.Opened.Count);
        // The empty popup closed itself at once, so it is reached through SceneManager's private
        // loaded map rather than the stack.
        var popup = Field<Dictionary<ProjectConstants.Scenes, GameObject>>(SceneManager.Instance, "loaded")[ProjectConstants.Scenes.LevelUpPopUp].GetComponent<PopUpLevelUpScene>();
        popup.OnClickCollect();
        Assert.Equal(opened, SceneManager.Instance.Opened.Count);
    }

    [Fact]
    public void PickingASongPlaysItWhileItIsFreeBoughtOrHasFreePlays()
    {
        BattleManager.Instance.goingToBattle = true;
        Open(2);
        var free = SongItem(0);
        var premium = SongItem(2);
        free.OnClick();
        Assert.False(BattleManager.Instance.goingToBattle);
        Assert.Equal((ProjectConstants.Scenes.Gameplay, "song2"), (Top.scene, ((SongDataModel)Top.data).storeID));
        Assert.Contains("[Analytics] LogSongStart song2, LevelUpPopUp", Log);

        // Item 2 is premium1. It starts play three times, and the fourth click leaves HomeUI on
        // top until the song is marked bought.
        for (int i = 0; i < 3; i++)
        {
            SceneManager.Instance.OpenScene(ProjectConstants.Scenes.HomeUI);
            premium.OnClick();
            Assert.Equal(ProjectConstants.Scenes.Gameplay, Top.scene);
        }
        SceneManager.Instance.OpenScene(ProjectConstants.Scenes.HomeUI);
        premium.OnClick();
        Assert.Equal(ProjectConstants.Scenes.HomeUI, Top.scene);
        PlayerPrefs.SetInt("bought song premium1", 1);
        premium.OnClick();
        Assert.Equal(ProjectConstants.Scenes.Gameplay, Top.scene);
    }
}
