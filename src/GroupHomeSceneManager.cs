/*
 * Records which home panel is shown; OpenPanel only stores it and logs "[Home] <panel>".
 */
using Evvezo.Utils;
using UnityEngine;

public class GroupHomeSceneManager : SingletonMono<GroupHomeSceneManager>
{
    public GroupHomeSceneType CurrentPanel { get; private set; }

    public void OpenPanel(GroupHomeSceneType panel)
    {
        CurrentPanel = panel;
        Debug.Log("[Home] " + panel);
    }
}
