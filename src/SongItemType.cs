/// <summary>
/// Category a song carries in the store JSON.
/// </summary>
public enum SongItemType
{
    Normal,
    Hot,
    New
}
