/// <summary>
/// Reward kinds that AdHelper.ShowRewardVideo can be asked for.
/// </summary>
public enum RewardType
{
    Ruby
}
