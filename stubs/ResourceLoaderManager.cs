// Stand-in for the picture downloads: the sign-in service's picture server can't be reached, so a
// download hands back a blank Texture2D named after its url, with no network call.
using System;
using UnityEngine;

public class ResourceLoaderManager
{
    private static ResourceLoaderManager instance;

    public static ResourceLoaderManager Instance
    {
        get
        {
            if (instance == null) instance = new ResourceLoaderManager();
            return instance;
        }
    }

    public void DownLoadTexture(string url, Action<Texture2D> onLoaded) => onLoaded(new Texture2D { name = url });
}
