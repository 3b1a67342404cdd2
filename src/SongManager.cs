using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lazily created singleton. Bought songs and the free plays left of premium songs are saved in
/// PlayerPrefs by storeID.
/// </summary>
public class SongManager
{
    const string KEY_BOUGHT_SONG = "bought song ";
    const string KEY_FREE_PLAYS = "free plays ";

    private static SongManager instance;

    public static SongManager Instance
    {
        get
        {
            if (instance == null) instance = new SongManager();
            return instance;
        }
    }

    public static bool IsBought(SongDataModel song)
    {
        return song != null && PlayerPrefs.GetInt(KEY_BOUGHT_SONG + song.storeID) == 1;
    }

    public static SongDataModel FindSong(string storeID, List<SongDataModel> songs)
    {
        return songs.Find(song => song.storeID == storeID);
    }

    /// <summary>
    /// The unbought premium song that the level unlocks, given its free plays; null when there is
    /// none.
    /// </summary>
    public SongDataModel OnLevelUp(int level)
    {
        var song = GameManager.Instance.StoreData.listPremiumSongs.Find(premium => premium.level == level && !IsBought(premium));
        if (song != null) PlayerPrefs.SetInt(KEY_FREE_PLAYS + song.storeID, GameManager.Instance.GameConfigs.levelUpSongFreePlays);
        return song;
    }

    public int PlayTimesRemaining(SongDataModel song)
    {
        return PlayerPrefs.GetInt(KEY_FREE_PLAYS + song.storeID);
    }

    /// <summary>
    /// Plays a free or bought song, or an unbought premium song while it has free plays, using one.
    /// Otherwise calls onLocked.
    /// </summary>
    public void TryToPlay(SongDataModel song, string from, Action onLocked)
    {
        if (GameManager.Instance.StoreData.listPremiumSongs.Contains(song) && !IsBought(song))
        {
            int playTimes = PlayTimesRemaining(song);
            if (playTimes <= 0)
            {
                onLocked?.Invoke();
                return;
            }
            PlayerPrefs.SetInt(KEY_FREE_PLAYS + song.storeID, playTimes - 1);
        }
        GameManager.Instance.PlayMode = EnumDefinition.PLAYMODE_NORMAL;
        AnalyticsHelper.Instance.LogSongStart(song.storeID, from);
        SceneManager.Instance.OpenScene(ProjectConstants.Scenes.Gameplay, song);
    }
}
