/// <summary>
/// Play mode codes; SongManager sets PlayMode to PLAYMODE_NORMAL before opening Gameplay.
/// </summary>
public static class EnumDefinition
{
    public const int PLAYMODE_NORMAL = 0;
}
