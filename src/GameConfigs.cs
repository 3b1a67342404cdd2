using System;
using System.Collections.Generic;

[Serializable]
public class GameConfigs
{
    public int dailyBattlesForReward;
    public int dailyBattleRewardAmount;
    public int rubyForOnline;
    public float pecentRewardOnline;
    public List<int> dailyrewardDiamonds;
    public List<int> dailyrewardLives;
    // Free plays of the premium song that a level-up unlocks.
    public int levelUpSongFreePlays;
    public List<AchievementDataModel> achievements;
}
