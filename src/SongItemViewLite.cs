using System;
using UnityEngine;

/// <summary>
/// One song of a list: its name, and its play count when above 0. A click selects the song.
/// </summary>
public class SongItemViewLite : MonoBehaviour
{
    [SerializeField] UILabel lblName;
    [SerializeField] UILabel lblPlayCount;
    SongDataModel song;

    public event Action<SongDataModel> OnSongSelected;

    public void SetSong(SongDataModel song, int playCount)
    {
        this.song = song;
        lblName.text = song.name;
        lblPlayCount.gameObject.SetActive(playCount > 0);
        if (playCount > 0)
        {
            lblPlayCount.text = playCount.ToString();
        }
    }

    // NGUI sends OnClick to the clicked object.
    public void OnClick()
    {
        OnSongSelected?.Invoke(song);
    }
}
