/*
 * Shows a level-up popup for the first level in a list of pending level-ups, with its ruby reward,
 * the level number and the songs unlocked at that level. OnSet uses up levelUps[0] and removes it,
 * so each opening of the popup handles one level. OnClickCollect, which is also reached from the
 * back key and from the reward-video handler, closes the popup and then reopens it with the
 * remaining levels, starts a battle replay, or runs the daily reward check in normal play mode.
 * onSetFinished blocks collecting until OnSet has finished.
 */
using System.Collections.Generic;
using Evvezo.PianoChallenge;
using Evvezo.Utils;
using UnityEngine;

public class PopUpLevelUpScene : SSController {

    [SerializeField] UILabel lblLevel;
    [SerializeField] UILabel lblRuby;
    [SerializeField] UILabel lblLevelUnlock;
    [SerializeField] SongItemViewLite songItemView;
    [SerializeField] Transform grid;
    bool onSetFinished = false;
    List<int> levelUps;
    int bonusDiamonds = 1;

    public override void OnSet (object data)
    {
        SingletonMono<AudioEffect>.Instance.PlaySound(SingletonMono<AudioEffect>.Instance.levelUpSound);
        levelUps = data as List<int>;
        // Data that is not a List<int>, or an empty list, closes the scene at once; onSetFinished
        // stays false, so collecting does nothing.
        if (levelUps == null || levelUps.Count <= 0) {
            SceneManager.Instance.CloseScene();
            return;
        }
        var reward = GameManager.Instance.configUserLevel.GetConfigUserByLevel(levelUps[0]).RewardRuby;
        lblRuby.text = "+" + reward;
        LevelUpProgress.Instance.OnLevelUp(levelUps[0]);
        SongDataModel premiumSong = SongManager.Instance.OnLevelUp(levelUps[0]);
        SetSongListUnlock(levelUps[0], premiumSong);
        // The label shows levelUps[0], whose reward is shown above.
        lblLevel.text = levelUps[0].ToString();
        // Dropping the head makes the list later passed on by OnClickCollect start at the next
        // level; for example [5, 6] shows level 5 and passes on [6].
        levelUps.RemoveAt(0);
        onSetFinished = true;
    }

    void SetSongListUnlock(int level, SongDataModel premiumSong) {
        List<SongDataModel> songs = GameManager.Instance.StoreData.GetSongDataModelByLevel(level);
        // The unlock label is hidden only when there are no regular songs and no premium song.
        if ((songs == null || songs.Count == 0) && premiumSong == null) {
            lblLevelUnlock.gameObject.SetActive (false);
            return;
        }
        lblLevelUnlock.gameObject.SetActive (true);
        for (int i = 0; songs != null && i < songs.Count; i++) {
            SongItemViewLite item = Instantiate(songItemView);
            item.transform.SetParent(grid);
            item.transform.localScale = new Vector3(1,1,1);
            item.OnSongSelected += OnSongItemClicked;
            // Regular unlocked songs get 0 here, while the premium song below gets its remaining
            // play times.
            item.SetSong(songs [i], 0);
        }
        if (premiumSong != null) {
            SongItemViewLite item = Instantiate(songItemView);
            item.transform.SetParent(grid);
            item.transform.localScale = new Vector3(1,1,1);
            item.OnSongSelected += OnSongItemClicked;
            var playCount = SongManager.Instance.PlayTimesRemaining(premiumSong);
            item.SetSong(premiumSong, playCount);
        }
    }

    public void OnClickCollect() {
        if (!onSetFinished) {
            return;
        }
        SceneManager.Instance.CloseScene();
        // Pending levels come first, so a replay or daily reward check happens only after the last
        // level-up popup.
        if (levelUps != null && levelUps.Count > 0) {
            SceneManager.Instance.OpenPopup(ProjectConstants.Scenes.LevelUpPopUp, levelUps);
        }
        else if (BattleManager.Instance.goingToBattle) {
            AnalyticsHelper.Instance.LogBattleLobbyOpen ("Replay");
            BattleManager.Instance.Replay ();
        }
        else {
            if (GameManager.Instance.PlayMode == EnumDefinition.PLAYMODE_NORMAL) {
                DailyRewardManager.Instance.CheckFirstReward();
            }
        }
    }

    private void OnSongItemClicked(SongDataModel song) {
        // Clearing the flag means a later OnClickCollect no longer takes the battle replay branch.
        BattleManager.Instance.goingToBattle = false;
        SongManager.Instance.TryToPlay (song, ProjectConstants.Scenes.LevelUpPopUp.ToString (), null);
    }

    private void OnRewardVideoWatched() {
        // Adds bonusDiamonds, which is 1, and then collects as a normal tap would.
        ProfileHelper.Instance.CurrentDiamond += bonusDiamonds;
        OnClickCollect();
    }

    public override void OnKeyBack ()
    {
        OnClickCollect ();
    }

}
