/// <summary>
/// Home panels that GroupHomeSceneManager.OpenPanel can select.
/// </summary>
public enum GroupHomeSceneType
{
    BattleHome
}
