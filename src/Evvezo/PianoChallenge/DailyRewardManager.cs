/*
 * Tracks a login reward streak and a daily discount song, both kept in PlayerPrefs. The instance
 * is created lazily, and its constructor runs Reload, which loads the reward state first and then
 * the discount song. The reward is saved as "time_dayIndex"; on load, the number of calendar days
 * since the last claim sets claimable and the streak day, and UpdateRewards reads that day's
 * amounts from the config lists. CheckToday opens the reward popup, or otherwise tries the
 * discount, and ClaimToday grants and saves. The discount song is a random unbought Hot or New
 * premium song, picked once per day and saved as "time_storeID_shownFlag".
 */
using System;
using System.Collections.Generic;
using Evvezo.Utils;
using UnityEngine;

namespace Evvezo.PianoChallenge
{
public class DailyRewardManager
{
    const string DAILY_REWARD_TAG = "daily";
    const string KEY_DAILY_REWARD = "DailyReward";
    const string DAILY_DISCOUNT_SONG = "daily discount song";
    const string SHOULD_NOT_SHOW_DISCOUNT = "should not show discount";
    const string DAILY_BATTLE_EVENT_KEY = "Daily Battle Event";

    private static DailyRewardManager instance;

    int diamondsToday;
    int livesToday;
    int diamondsTomorrow;
    int livesTomorrow;
    int dayIndex;
    bool claimable;
    bool firstTime;
    SongDataModel discountSongToday;
    bool discountShownToday;

    // Discount popup notification
    bool shouldShowDiscount = true;

    DailyRewardManager()
    {
        Reload();
    }

    public static DailyRewardManager Instance
    {
        get
        {
            if (instance == null) instance = new DailyRewardManager();
            return instance;
        }
    }

    public int DiamondsToday => diamondsToday;
    public int LivesToday => livesToday;
    public int DiamondsTomorrow => diamondsTomorrow;
    public int LivesTomorrow => livesTomorrow;
    public int DayIndex => dayIndex;
    public bool Claimable => claimable;
    public bool IsFirstTime
    {
        set
        {
            // Setting this to true also marks today's discount as shown, so TryShowTodayDiscount
            // does nothing for the rest of this run.
            firstTime = value;
            if (value)
            {
                discountShownToday = true;
            }
        }
    }

    public SongDataModel DiscountSongToday => discountSongToday;
    
    public void Reload()
    {
        LoadDailyReward();
        LoadDiscountSongToday();
    } 

    /// <summary>
    /// Saves the current time and the streak day joined by '_', and returns the same string so
    /// ClaimToday can log it.
    /// </summary>
    string SaveDailyReward()
    {
        var result = Convert.ToString(DateTime.Now) + "_" + dayIndex;
        PlayerPrefs.SetString(KEY_DAILY_REWARD, result);
        PlayerPrefs.Save();
        return result;
    }

    // Count rewards for today and tomorrow
    void UpdateRewards()
    {
        // With no config, the reward amounts keep their previous values.
        if (SingletonMono<GameManager>.Instance.GameConfigs == null) return;

        // Diamonds
        var diamondsData = SingletonMono<GameManager>.Instance.GameConfigs.dailyrewardDiamonds;
        diamondsToday = 0;
        diamondsTomorrow = 0;
        if (diamondsData != null)
        {
            // Tomorrow's value stays 0 on the last day of a list. For example, with seven entries
            // and dayIndex 6, only today's value is read.
            diamondsToday = diamondsData[dayIndex];
            if (dayIndex + 1 < diamondsData.Count)
            {
                diamondsTomorrow = diamondsData[dayIndex + 1];
            }
        }

        // Lives
        var livesData = SingletonMono<GameManager>.Instance.GameConfigs.dailyrewardLives;
        livesToday = 0;
        livesTomorrow = 0;
        if (livesData != null)
        {
            livesToday = livesData[dayIndex];
            if (dayIndex + 1 < livesData.Count)
            {
                livesTomorrow = livesData[dayIndex + 1];
            }
        }
    }

    /// <summary>
    /// Starts a new streak at day 0 with a claim available.
    /// </summary>
    void Reset()
    {
        claimable = true;
        dayIndex = 0;
        UpdateRewards();
    }

    void LoadDailyReward()
    {
        var datastr = PlayerPrefs.GetString(KEY_DAILY_REWARD);
        string[] datas = !string.IsNullOrEmpty(datastr) ? datastr.Split('_') : null;
        if (datas == null || datas.Length < 2)
        {
            Reset();
            return;
        }
        var lastTime = Convert.ToDateTime(datas[0]);
        // Only the dates are compared, so a claim at 23:50 followed by a load at 00:10 counts as
        // one day gone.
        var daysGone = (DateTime.Now.Date - lastTime.Date).Days;
        // A negative gap means the clock is now earlier than the saved claim. The streak restarts
        // and a claim is offered.
        if (daysGone < 0)
        {
            Development.Log("[Daily discount] Hack detected. Congratulation ;). Enjoy your gift.");
            Reset();
            claimable = true;
            return;
        }
        // Has one claimable when he has gone 1 day from now
        claimable = daysGone > 0;
        // With a saved index of 2, one day later gives 3 and two or more days give 0. On the same
        // day the index shows 0 and nothing is claimable, but the saved string is unchanged, so
        // tomorrow's load still continues from 2.
        dayIndex = daysGone == 1 ? (int.Parse(datas[1]) + 1) : 0;

        // Update rewards
        if (SingletonMono<GameManager>.Instance.GameConfigs == null || SingletonMono<GameManager>.Instance.GameConfigs.dailyrewardDiamonds == null)
        {
            // Without the diamond list, nothing can be claimed.
            claimable = false;
            dayIndex = 0;
        }
        else if (dayIndex >= SingletonMono<GameManager>.Instance.GameConfigs.dailyrewardDiamonds.Count)
        {
            // The streak wraps around. With seven entries and a saved 6, the next day gives 7,
            // which becomes 0.
            dayIndex = 0;
        }
        UpdateRewards();
    }

    public void CheckFirstReward()
    {
        // Runs only once after IsFirstTime is set to true.
        if (!firstTime) return;
        firstTime = false;
        CheckToday();
    }

    public void CheckToday()
    {
        if (!claimable)
        {
            TryShowTodayDiscount();
            return;
        }
        // Only opens the popup and resets the achievements tagged "daily". The grant happens in
        // ClaimToday.
        SingletonMono<SceneManager>.Instance.OpenPopup(ProjectConstants.Scenes.DailyRewardPopUp, null);
        AchievementHelper.Instance.ResetAchievementsWithTag(DAILY_REWARD_TAG);
    }

    public void ClaimToday()
    {
        if (!claimable) return;
        // Cleared before granting, so repeated calls grant nothing. The save stores the current
        // dayIndex, which the next day's load adds one to.
        claimable = false;
        SingletonMono<ProfileHelper>.Instance.CurrentDiamond += diamondsToday;
        SingletonMono<ProfileHelper>.Instance.CurrentLife += livesToday;
        var log = SaveDailyReward();
        AnalyticsHelper.Instance.LogClaimDailyReward(log);
    }
    
    public bool ShouldShowDiscount
    {
        get
        {
            return shouldShowDiscount;
        }
        set
        {
            shouldShowDiscount = value;
            // The flag is stored inverted, so a missing key (0) means notifications are on.
            PlayerPrefs.SetInt(SHOULD_NOT_SHOW_DISCOUNT, value ? 0 : 1);
            Development.Log("[Daily discount] Discount notification " + (!value ? "off" : "on"));
        }
    }

    public void TryShowTodayDiscount()
    {
        // Only records the discount as shown and saves that flag. This method opens no popup.
        if (shouldShowDiscount && !discountShownToday && discountSongToday != null)
        {
            discountShownToday = true;
            SaveDiscountSongToday();
        }
    }

    public void ResetDiscountSong()
    {
        // Picks a new song only when there is none or the current one has been bought.
        if (discountSongToday == null || SongManager.IsBought(discountSongToday)) ResetDiscountSongToday();
    }

    /// <summary>
    /// Opens the discount popup directly without checking shouldShowDiscount. The next two methods
    /// add one condition each: not yet shown today, and then notifications turned off.
    /// </summary>
    public void TestDiscountPopup1()
    {
        ResetDiscountSong();
        if (discountSongToday != null)
        {
            discountShownToday = true;
            SaveDiscountSongToday();
            SingletonMono<SceneManager>.Instance.OpenPopup(ProjectConstants.Scenes.DailyDiscountPopup, null);
        }
    }

    public void TestDiscountPopup2()
    {
        if (!discountShownToday) TestDiscountPopup1();
    }

    public void TestDiscountPopup3()
    {
        if (!shouldShowDiscount) TestDiscountPopup2();
    }

    void ResetDiscountSongToday()
    {
        discountShownToday = false;
        // If the store data is missing, the song becomes null and nothing is saved, so the earlier
        // saved entry stays in PlayerPrefs.
        if (SingletonMono<GameManager>.Instance.StoreData == null || SingletonMono<GameManager>.Instance.StoreData.listPremiumSongs == null)
        {
            Development.Log("[Daily discount] Something went wrong");
            discountSongToday = null;
            return;
        }
        var songs = SingletonMono<GameManager>.Instance.StoreData.listPremiumSongs;
        List<SongDataModel> songsToSelect = new List<SongDataModel>(songs.Count);
        // Only select New and Hot songs
        foreach (SongDataModel song in songs)
        {
            if (song.type == SongItemType.Hot || song.type == SongItemType.New)
            {
                if (!SongManager.IsBought(song))
                {
                    songsToSelect.Add(song);
                }
            }
        }
        if (songsToSelect.Count <= 0)
        {
            discountSongToday = null;
            return;
        }
        // Random.Range with ints excludes the maximum, so the index is always inside the list.
        discountSongToday = songsToSelect[UnityEngine.Random.Range(0, songsToSelect.Count)];
        SaveDiscountSongToday();
    }

    void SaveDiscountSongToday()
    {
        if (discountSongToday == null)
        {
            return;
        }
        // The last field is 1 once the discount has been shown today.
        var songStr = Convert.ToString(DateTime.Now) + "_" + discountSongToday.storeID + "_" + (!discountShownToday ? "0" : "1");
        PlayerPrefs.SetString(DAILY_DISCOUNT_SONG, songStr);
        PlayerPrefs.Save();
    }

    void LoadDiscountSongToday()
    {
        // When notifications are off, nothing is loaded and discountSongToday is null.
        shouldShowDiscount = PlayerPrefs.GetInt(SHOULD_NOT_SHOW_DISCOUNT) == 0;
        if (!shouldShowDiscount)
        {
            discountSongToday = null;
            Development.Log("[Daily discount] No notification for daily discount");
            return;
        }
        var songStr = PlayerPrefs.GetString(DAILY_DISCOUNT_SONG);
        string[] songData = !string.IsNullOrEmpty(songStr) ? songStr.Split('_') : null;
        if (songData == null || songData.Length < 2)
        {
            Development.Log("[Daily discount] First discount song");
            ResetDiscountSongToday();
            return;
        }
        var lastTime = Convert.ToDateTime(songData[0]);
        var now = DateTime.Now;
        // Compares year and day-of-year, so any saved time from an earlier day picks a new song.
        if (now.DayOfYear != lastTime.DayOfYear || now.Year != lastTime.Year)
        {
            Development.Log("[Daily discount] A new day has come with another discount song");
            ResetDiscountSongToday();
            return;
        }
        // A save without a third field counts as not yet shown.
        discountShownToday = songData.Length > 2 && int.Parse(songData[2]) > 0;
        if (SingletonMono<GameManager>.Instance.StoreData == null || SingletonMono<GameManager>.Instance.StoreData.listPremiumSongs == null)
        {
            discountSongToday = null;
            Development.Log("[Daily discount] Something went wrong");
            return;
        }
        discountSongToday = SongManager.FindSong(songData[1], SingletonMono<GameManager>.Instance.StoreData.listPremiumSongs);

        if (discountShownToday) Development.Log("[Daily discount] No more notification for discount today");
        // A song bought since it was picked is dropped for today, and no replacement is chosen.
        if (SongManager.IsBought(discountSongToday))
        {
            Development.Log("[Daily discount] Discount song today already bought");
            discountSongToday = null;
        }
    }
}
}
