/// <summary>
/// Lazily created singleton. Grants the rewards of a level reached.
/// </summary>
public class LevelUpProgress
{
    private static LevelUpProgress instance;

    public static LevelUpProgress Instance
    {
        get
        {
            if (instance == null) instance = new LevelUpProgress();
            return instance;
        }
    }

    public void OnLevelUp(int level)
    {
        ProfileHelper.Instance.CurrentDiamond += GameManager.Instance.configUserLevel.GetConfigUserByLevel(level).RewardRuby;
    }
}
