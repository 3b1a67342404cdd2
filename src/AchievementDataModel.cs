/*
 * Achievement entry read from the GameConfigs JSON; AchievementHelper keys progress by id and
 * resets by tag.
 */
using System;

[Serializable]
public class AchievementDataModel
{
    public string id;
    public string tag;
}
