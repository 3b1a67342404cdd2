using System;
using System.IO;
using System.Reflection;
using Evvezo.PianoChallenge;
using Facebook.Unity;
using UnityEngine;
using Xunit;
using Scenes = UnityEngine.SceneManagement.SceneManager;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a new, signed-out user: cleared PlayerPrefs, reloaded managers, a fresh scene
/// stack, and the first scene's GameManager loaded, whose Start opens HomeUI and the daily reward.
/// The log, where labels and services write, is read back through Log.
/// </summary>
public abstract class GameTest
{
    readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(log);
        Scenes.roots["DailyRewardPopUp"] = typeof(DailyRewardPopUp);
        Scenes.roots["LevelUpPopUp"] = typeof(PopUpLevelUpScene);
        Scenes.roots["UserInfoPopup"] = typeof(UserInfoPopup);
        PlayerPrefs.DeleteAll();
        AccessToken.CurrentAccessToken = null;
        DailyRewardManager.Instance.Reload();
        BattleManager.Instance.Reload();
        new GameObject("SceneManager").AddComponent<SceneManager>();
        new GameObject("GameManager").AddComponent<GameManager>();
    }

    protected string Log => log.ToString();

    protected static (ProjectConstants.Scenes scene, object data, SSController controller) Top => SceneManager.Instance.Opened[SceneManager.Instance.Opened.Count - 1];

    protected static T Field<T>(object target, string name) => (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
}
