// Stand-in for Unity's scene loading. The scene files are not written: the host (the example, the
// tests) fills the table of scene name -> type of the controller at the scene's root, and loading a
// scene makes its root GameObject with that controller, or an empty root where the table has none.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static readonly Dictionary<string, Type> roots = new Dictionary<string, Type>();

        public static GameObject LoadScene(string sceneName)
        {
            var root = new GameObject(sceneName);
            if (roots.TryGetValue(sceneName, out var controller)) root.AddComponent(controller);
            return root;
        }
    }
}
