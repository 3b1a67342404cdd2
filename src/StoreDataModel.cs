using System;
using System.Collections.Generic;

[Serializable]
public class StoreDataModel
{
    public List<SongDataModel> listSongs;
    public List<SongDataModel> listPremiumSongs;

    /// <summary>
    /// The songs that the level unlocks.
    /// </summary>
    public List<SongDataModel> GetSongDataModelByLevel(int level)
    {
        return listSongs.FindAll(song => song.level == level);
    }
}
