/*
 * Store song from JSON; storeID keys its saved state, and level unlocks it.
 */
using System;

[Serializable]
public class SongDataModel
{
    public string storeID;
    public string name;
    public SongItemType type;
    public int level;
}
