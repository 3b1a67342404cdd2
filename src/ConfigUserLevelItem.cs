using System;

[Serializable]
public class ConfigUserLevelItem
{
    public int Level;
    public int EXPInTotal;
    // 0 at the last level.
    public int ExpNeedtoNextLevel;
    public int RewardRuby;
}
