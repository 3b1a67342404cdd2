/*
 * Each stat is read from PlayerPrefs on every access, so nothing is cached and a key never written
 * reads as 0. The level is worked out from the stored total exp against the level table that
 * GameManager loaded, and Facebook sign-in is passed on to FacebookManager.
 */
using Evvezo.Utils;
using UnityEngine;

/// <summary>
/// The player's profile, saved in PlayerPrefs.
/// </summary>
public class ProfileHelper : SingletonMono<ProfileHelper>
{
    const string KEY_DIAMOND = "diamond";
    const string KEY_LIFE = "life";
    const string KEY_CROWNS = "total crowns";
    const string KEY_STARS = "total stars";
    const string KEY_BATTLE_RATING = "battle rating";
    const string KEY_WINS = "wins";
    const string KEY_LOSES = "loses";
    const string KEY_EXP = "user exp";

    /// <summary>
    /// The setter writes straight through, so "+=" on it is a read followed by a write.
    /// </summary>
    public int CurrentDiamond
    {
        get { return PlayerPrefs.GetInt(KEY_DIAMOND); }
        set { PlayerPrefs.SetInt(KEY_DIAMOND, value); }
    }

    public int CurrentLife
    {
        get { return PlayerPrefs.GetInt(KEY_LIFE); }
        set { PlayerPrefs.SetInt(KEY_LIFE, value); }
    }

    public int TotalCrowns => PlayerPrefs.GetInt(KEY_CROWNS);

    public int TotalStars => PlayerPrefs.GetInt(KEY_STARS);

    public int BattleRating => PlayerPrefs.GetInt(KEY_BATTLE_RATING);

    public int Wins => PlayerPrefs.GetInt(KEY_WINS);

    public int Loses => PlayerPrefs.GetInt(KEY_LOSES);

    public int GetUserTotalExp()
    {
        return PlayerPrefs.GetInt(KEY_EXP);
    }

    /// <summary>
    /// The highest configured level whose EXPInTotal the exp reaches.
    /// </summary>
    public int GetUserLevel()
    {
        int exp = GetUserTotalExp();
        int level = 0;
        foreach (var item in GameManager.Instance.configUserLevel.levels)
        {
            // Takes the largest Level reached, whatever the list order: with levels 1 at 0, 2 at
            // 100 and 3 at 250 exp, 180 exp gives 2. Exp below every threshold leaves 0.
            if (exp >= item.EXPInTotal && item.Level > level) level = item.Level;
        }
        return level;
    }

    public void LoginFacebook()
    {
        FacebookManager.Instance.Login();
    }
}
