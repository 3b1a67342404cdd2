using UnityEngine;

/// <summary>
/// Lazily created singleton. Achievement progress is saved in PlayerPrefs by achievement id; the
/// achievements and their tags are listed in GameConfigs.
/// </summary>
public class AchievementHelper
{
    const string KEY_ACHIEVEMENT_PROGRESS = "achievement progress ";

    private static AchievementHelper instance;

    public static AchievementHelper Instance
    {
        get
        {
            if (instance == null) instance = new AchievementHelper();
            return instance;
        }
    }

    public void ResetAchievementsWithTag(string tag)
    {
        foreach (var achievement in GameManager.Instance.GameConfigs.achievements)
        {
            if (achievement.tag == tag) PlayerPrefs.SetInt(KEY_ACHIEVEMENT_PROGRESS + achievement.id, 0);
        }
    }
}
