// The host's part: the scene table that Unity's scene files would give, the first scene's
// GameManager, and a player's tap on Claim when the daily reward popup is open.
using System;
using Evvezo.PianoChallenge;
using UnityEngine;
using Scenes = UnityEngine.SceneManagement.SceneManager;

Scenes.roots["DailyRewardPopUp"] = typeof(DailyRewardPopUp);
Scenes.roots["LevelUpPopUp"] = typeof(PopUpLevelUpScene);
Scenes.roots["UserInfoPopup"] = typeof(UserInfoPopup);

new GameObject("GameManager").AddComponent<GameManager>();

var top = SceneManager.Instance.Opened[SceneManager.Instance.Opened.Count - 1];
if (top.controller is DailyRewardPopUp popup)
{
    popup.Claim();
}
else
{
    Console.WriteLine("No daily reward popup: today's reward is claimed.");
}
Console.WriteLine("Diamonds: " + ProfileHelper.Instance.CurrentDiamond);
