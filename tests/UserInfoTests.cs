/*
 * Checks the user info popup: scores, medal, level and experience read from PlayerPrefs, the
 * Facebook login prompt and avatar, and the battle button. Each test opens it through OpenPopup
 * and reads its private fields or the captured log.
 */
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class UserInfoTests : GameTest
{
    static UserInfoPopup Open()
    {
        SceneManager.Instance.OpenPopup(ProjectConstants.Scenes.UserInfoPopup, null);
        return (UserInfoPopup)Top.controller;
    }

    /// <summary>
    /// The field may hold a GameObject or a Component, so this takes the GameObject either way and
    /// reports whether it is active.
    /// </summary>
    static bool Shown(UserInfoPopup popup, string field)
    {
        var value = Field<object>(popup, field);
        return (value as GameObject ?? ((Component)value).gameObject).activeSelf;
    }

    [Fact]
    public void ProfileShowsScoresMedalLevelAndExp()
    {
        PlayerPrefs.SetInt("total crowns", 12);
        PlayerPrefs.SetInt("total stars", 34);
        PlayerPrefs.SetInt("battle rating", 5);
        PlayerPrefs.SetInt("wins", 3);
        PlayerPrefs.SetInt("loses", 2);
        // 450 exp shows as level 3 with 150 of 300 toward the next level, so the slider reads 150
        // / 300 = 0.5. Rating 5 shows the win medal.
        PlayerPrefs.SetInt("user exp", 450);
        var popup = Open();
        Assert.Contains("lblCrown: 12\nlblStar: 34\n", Log);
        Assert.True(Shown(popup, "winMedal"));
        Assert.False(Shown(popup, "loseMedal"));
        Assert.Contains("winsText: [FFA300]3[525252]|[13B300]2\nlblLevel: 3\nlblExp: 150/300\n", Log);
        Assert.Equal(0.5f, Field<UISlider>(popup, "progressBar").value);
    }

    [Fact]
    public void ZeroRatingShowsTheLoseMedalAndTheLastLevelLeavesTheExp()
    {
        // Rating stays 0 from the cleared prefs, which shows the lose medal. 1000 exp reaches
        // level 5, where no exp text is written and the slider is 0.
        PlayerPrefs.SetInt("user exp", 1000);
        var popup = Open();
        Assert.False(Shown(popup, "winMedal"));
        Assert.True(Shown(popup, "loseMedal"));
        Assert.Contains("lblLevel: 5", Log);
        Assert.DoesNotContain("lblExp", Log);
        Assert.Equal(0f, Field<UISlider>(popup, "progressBar").value);
    }

    [Fact]
    public void LoggedOutPromptAlternatesFromTheSecondOpening()
    {
        var popup = Open();
        var prompt = Field<UILabel>(popup, "facebookInstruction");
        Assert.Equal("Log in with Facebook for 20 diamonds", prompt.text);
        Assert.True(prompt.gameObject.activeSelf);
        Assert.False(Shown(popup, "battleInstruction"));
        Assert.Equal("defaultAvatar", Field<UITexture>(popup, "avatar").mainTexture.name);
        Assert.Equal("", Field<UILabel>(popup, "lblUserName").text);
        Assert.Contains("[Analytics] LogFacebookTextShown UserInfoPopup", Log);

        // The first opening shows the diamond text. From the second opening on, successive
        // openings alternate between the two allowed texts.
        popup.OnClose();
        Open();
        var second = prompt.text;
        popup.OnClose();
        Open();
        Assert.NotEqual(second, prompt.text);
        Assert.Contains(prompt.text, new[] { "Log in with Facebook for 20 diamonds", "Log in with Facebook" });
    }

    [Fact]
    public void LoginHidesThePromptShowsTheBattleHintAndTheAvatar()
    {
        var popup = Open();
        popup.LoginFacebook();
        Assert.Contains("[Analytics] LogFacebookLogin UserInfoPopup, resultscene_loginmessage", Log);
        Assert.False(Shown(popup, "facebookInstruction"));
        Assert.True(Shown(popup, "battleInstruction"));
        var avatar = Field<UITexture>(popup, "avatar").mainTexture;
        Assert.Contains(AccessToken.CurrentAccessToken.UserId, avatar.name);

        // Logging in again after closing must keep the same avatar texture object.
        popup.OnClose();
        FacebookManager.Instance.Login();
        Assert.Same(avatar, Field<UITexture>(popup, "avatar").mainTexture);
    }

    [Fact]
    public void BattleClosesThePopupAndJoinsABattle()
    {
        ProfileHelper.Instance.CurrentDiamond = 10;
        Open().GotoBattle();
        Assert.Equal(ProjectConstants.Scenes.JoinRoom, Top.scene);
        Assert.Contains("[Analytics] LogBattleLobbyOpen UserInfoPopup", Log);
        // Opening and closing the popup over JoinRoom leaves JoinRoom on top again.
        Open().OnClose();
        Assert.Equal(ProjectConstants.Scenes.JoinRoom, Top.scene);
    }
}
