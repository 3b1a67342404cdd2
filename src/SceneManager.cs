using System.Collections.Generic;
using Evvezo.Utils;
using UnityEngine;

/// <summary>
/// The screen stack. A scene is loaded the first time it is shown; a closed scene stays loaded, and
/// showing it again reactivates the same controller.
/// </summary>
public class SceneManager : SingletonMono<SceneManager>
{
    readonly Dictionary<ProjectConstants.Scenes, GameObject> loaded = new Dictionary<ProjectConstants.Scenes, GameObject>();
    readonly List<(ProjectConstants.Scenes scene, object data, SSController controller)> opened = new List<(ProjectConstants.Scenes, object, SSController)>();

    public IReadOnlyList<(ProjectConstants.Scenes scene, object data, SSController controller)> Opened => opened;

    public void OpenScene(ProjectConstants.Scenes scene, object data = null, bool immediate = false)
    {
        while (opened.Count > 0) CloseScene();
        OpenPopup(scene, data);
    }

    public void OpenPopup(ProjectConstants.Scenes scene, object data)
    {
        if (loaded.TryGetValue(scene, out var root)) root.SetActive(true);
        else loaded[scene] = root = UnityEngine.SceneManagement.SceneManager.LoadScene(scene.ToString());
        var controller = root.GetComponent<SSController>();
        opened.Add((scene, data, controller));
        if (controller != null) controller.OnSet(data);
    }

    public void CloseScene()
    {
        if (opened.Count == 0) return;
        var top = opened[opened.Count - 1];
        opened.RemoveAt(opened.Count - 1);
        loaded[top.scene].SetActive(false);
    }
}
