/*
 * Level table loaded from JSON; GetConfigUserByLevel gives the first entry with that Level, or
 * null if none.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ConfigUserLevel
{
    public List<ConfigUserLevelItem> levels;

    public ConfigUserLevelItem GetConfigUserByLevel(int level)
    {
        return levels.Find(item => item.Level == level);
    }
}
