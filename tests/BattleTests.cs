/*
 * Tests for BattleManager: the daily battle count and its reward, routing to the lobbies and
 * message boxes, the error and disconnect screens, and the victory reward. Each test drives the
 * BattleManager singleton and checks the screen on top through Top and the console output through
 * Log, so results show up as scene ids, screen data and log lines.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Evvezo.PianoChallenge;
using UnityEngine;
using Xunit;

public class BattleTests : GameTest
{
    static BattleManager Battle => BattleManager.Instance;

    /// <summary>
    /// Counts non-overlapping occurrences: splitting "x a x a" on "a" gives three pieces, so 2.
    /// </summary>
    static int Count(string text, string part) => text.Split(part).Length - 1;

    [Fact]
    public void FiveDailyBattlesAreCountedRewardedAndLoggedOnce()
    {
        // Three battles after joining must already make the reward claimable; the friends lobby's
        // two battles add to the same day's count.
        Battle.JoinBattle();
        for (int i = 0; i < 3; i++) Battle.OnBattlePlayed();
        Assert.True(Battle.DailyRewardClaimable);
        Battle.CreateFriendsLobby();
        Battle.OnBattlePlayed();
        Battle.OnBattlePlayed();
        Assert.Equal(5, Battle.TodayBattles);

        Battle.ClaimDailyReward();
        // The second claim must add nothing, leaving 20 diamonds.
        Battle.ClaimDailyReward();
        Assert.Equal(20, ProfileHelper.Instance.CurrentDiamond);
        // After Reload, the count and the claimed flag must come back from storage: one more
        // battle makes 6, and the count-5 event is logged only once.
        Battle.Reload();
        Battle.OnBattlePlayed();
        Assert.Equal(6, Battle.TodayBattles);
        Assert.True(Battle.DailyRewardClaimed);
        Assert.Equal(1, Count(Log, "[Analytics] LogDailyBattleCount 5"));

        // Backdating the private lastBattleDate to yesterday puts the next battle on a new day, so
        // the reloaded state must no longer be claimed.
        typeof(BattleManager).GetField("lastBattleDate", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Battle, DateTime.Today.AddDays(-1));
        Battle.OnBattlePlayed();
        Battle.Reload();
        Assert.False(Battle.DailyRewardClaimed);
    }

    [Fact]
    public void YesterdaysCountsReadZeroAndTheFirstPlayDayIsLogged()
    {
        // A record dated yesterday must read as zero battles and nothing claimable today; a
        // first-play date of today makes the first battle log day 1.
        PlayerPrefs.SetString("DailyBattleReward", DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd") + "_4_True_2");
        PlayerPrefs.SetString("First_Time_Date", DateTime.Today.ToString("yyyy-MM-dd"));
        Battle.Reload();
        Assert.Equal(0, Battle.TodayBattles);
        Assert.False(Battle.DailyRewardClaimable);

        Battle.JoinBattle();
        Battle.OnBattlePlayed();
        Assert.Equal(1, Battle.TodayBattles);
        Assert.Contains("[Analytics] LogOnline MP Player Day 1", Log);
    }

    [Fact]
    public void GoingToBattleOpensTheLobbiesWithoutTakingDiamonds()
    {
        // Ten diamonds are enough to battle; the last assert checks that none of these routes
        // spends any.
        ProfileHelper.Instance.CurrentDiamond = 10;
        Battle.JoinBattle();
        Assert.Equal(ProjectConstants.Scenes.JoinRoom, Top.scene);

        // The invite box's first action opens the friends lobby with no room code; its second
        // action opens the room-code dialog.
        Battle.BattleWithFriends();
        Assert.Equal(ProjectConstants.Scenes.MessageInviteFriends, Top.scene);
        ((MessageBoxDataModel)Top.data).action1();
        Assert.Equal((ProjectConstants.Scenes.BattleLobbyFriends, null), (Top.scene, Top.data));

        Battle.BattleWithFriends();
        ((MessageBoxDataModel)Top.data).action2();
        var dialog = (DialogInputDataModel)Top.data;
        // An empty code must leave the dialog open; a non-empty one opens the lobby with that code
        // as its data.
        dialog.onOk("");
        Assert.Equal(ProjectConstants.Scenes.DialogInputRoomCode, Top.scene);
        dialog.onOk("ROOM42");
        Assert.Equal((ProjectConstants.Scenes.BattleLobbyFriends, "ROOM42"), (Top.scene, Top.data));

        // Replay returns to the mode used last: the friends lobby with the current friendRoomCode,
        // then JoinRoom after JoinBattle.
        Battle.friendRoomCode = "ROOM7";
        Battle.Replay();
        Assert.Equal((ProjectConstants.Scenes.BattleLobbyFriends, "ROOM7"), (Top.scene, Top.data));
        Battle.JoinBattle();
        Battle.Replay();
        Assert.Equal(ProjectConstants.Scenes.JoinRoom, Top.scene);
        Assert.Equal(10, ProfileHelper.Instance.CurrentDiamond);
    }

    [Fact]
    public void TooFewDiamondsOfferTheBattleHomeOrARubyVideo()
    {
        // One short of the 10 needed, so battling shows the shortage box.
        ProfileHelper.Instance.CurrentDiamond = 9;
        Battle.JoinBattle();
        var box = (MessageBoxDataModel)Top.data;
        Assert.Equal((ProjectConstants.Scenes.MessageBox, "Not enough diamonds to battle, 10 needed"), (Top.scene, box.message));
        box.action1();
        Assert.NotEqual(ProjectConstants.Scenes.MessageBox, Top.scene);
        Assert.Equal(GroupHomeSceneType.BattleHome, GroupHomeSceneManager.Instance.CurrentPanel);

        // The second action asks for a ruby video; AdHelper grants nothing, so diamonds stay at 9.
        Battle.BattleWithFriends();
        ((MessageBoxDataModel)Top.data).action2();
        Assert.NotEqual(ProjectConstants.Scenes.MessageBox, Top.scene);
        Assert.Contains("[Ads] ShowRewardVideo Ruby", Log);
        Assert.Equal(9, ProfileHelper.Instance.CurrentDiamond);
    }

    [Fact]
    public void GeneratedUserNameHasSixDigitsAndIsKept()
    {
        var name = Battle.GenerateUserName();
        // Six digits with no leading zero, and a second call returns the same name.
        Assert.Matches("^[1-9][0-9]{5}$", name);
        Assert.Equal(name, Battle.GenerateUserName());
    }

    [Theory]
    [InlineData(-110, "Room not found or full")]
    [InlineData(-130, "Update needed")]
    [InlineData(-1, "Connection error")]
    public void ConnectionErrorsShowTheirMessageAndGoBackToBattleHome(int code, string message)
    {
        Battle.HandleError(code);
        var box = (MessageBoxDataModel)Top.data;
        Assert.Equal(message, box.message);
        box.action1();
        Assert.Equal((ProjectConstants.Scenes.HomeUI, GroupHomeSceneType.BattleHome), (Top.scene, Top.data));
        // Only the update-needed code, -130, must open a URL.
        Assert.Equal(code == -130, Log.Contains("[Application] OpenURL"));
    }

    [Fact]
    public void DisconnectionShowsItsMessageAndGoesBackToBattleHome()
    {
        Battle.OnDisconnected();
        var box = (MessageBoxDataModel)Top.data;
        Assert.Equal((ProjectConstants.Scenes.MessageBox, "Disconnected"), (Top.scene, box.message));
        box.action1();
        Assert.Equal((ProjectConstants.Scenes.HomeUI, GroupHomeSceneType.BattleHome), (Top.scene, Top.data));
    }

    [Theory]
    [InlineData(true, true, "protobuf server disconnected")]
    [InlineData(true, false, "client disconnected")]
    [InlineData(false, true, null)]
    public void LeaveDisconnectsOnlyWhileConnected(bool connected, bool protobuf, string logged)
    {
        // IsConnecting must end false in every case; a disconnect is logged only while connected,
        // through the protobuf server when enabled and otherwise through the client.
        AvNetworkManager.Instance.IsConnecting = connected;
        AvNetworkManager.Instance.enableProtobuf = protobuf;
        Battle.Leave();
        Assert.False(AvNetworkManager.Instance.IsConnecting);
        Assert.Equal(logged != null, Log.Contains("[Server]"));
        if (logged != null) Assert.Contains(logged, Log);
    }

    [Fact]
    public void VictoryRewardPaysForPlayersWhoPlayed()
    {
        // Three of the four players are playing; the expected reward for this room is 22.
        AvNetworkManager.Instance.Room = new AvRoom { list_player_view = new List<AvPlayerView>
        {
            new AvPlayerView { game_status = AvGameStatus.playing },
            new AvPlayerView { game_status = AvGameStatus.no_play },
            new AvPlayerView { game_status = AvGameStatus.playing },
            new AvPlayerView { game_status = AvGameStatus.playing },
        } };
        Assert.Equal(22, Battle.CalculateVictoryReward());
    }
}
