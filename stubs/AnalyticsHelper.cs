// Stand-in for the analytics service: no event leaves the machine; each is written to the log as
// "[Analytics] <event> <values>".
using System.Runtime.CompilerServices;
using UnityEngine;

public class AnalyticsHelper
{
    private static AnalyticsHelper instance;

    public static AnalyticsHelper Instance
    {
        get
        {
            if (instance == null) instance = new AnalyticsHelper();
            return instance;
        }
    }

    public void LogDailyBattleCount(int count) => Log(count.ToString());

    public void LogOnline(string eventName) => Log(eventName);

    public void LogRewardVideoButtonShown(string place, string text) => Log(place + ", " + text);

    public void LogRewardVideoButtonClicked(string place, string text) => Log(place + ", " + text);

    public void LogBattleLobbyOpen(string from) => Log(from);

    public void LogBattleDisconnected() => Log(string.Empty);

    public void LogClaimDailyReward(string data) => Log(data);

    public void LogFacebookTextShown(string place) => Log(place);

    public void LogFacebookLogin(string place, string incentiveText) => Log(place + ", " + incentiveText);

    public void LogSongStart(string storeID, string from) => Log(storeID + ", " + from);

    void Log(string values, [CallerMemberName] string eventName = "") => Debug.Log("[Analytics] " + eventName + " " + values);
}
