// Stands in for Unity's SceneManagement: a scene is loaded by name from the host's table (EngineHost.SceneTable) at
// the start of the next frame, as Unity does; its root object carries the scene's name.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static readonly List<(string name, LoadSceneMode mode)> queue = new List<(string, LoadSceneMode)>();
        static readonly Dictionary<string, List<GameObject>> loaded = new Dictionary<string, List<GameObject>>();
        internal static string lastLoaded = "";

        public static void LoadScene(string sceneName, LoadSceneMode mode) => queue.Add((sceneName, mode));

        internal static void LoadPending()
        {
            var now = queue.ToList();
            queue.Clear();
            foreach (var (name, mode) in now)
            {
                var types = EngineHost.SceneTable?.Invoke(name);
                if (types == null)
                {
                    Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                    continue;
                }
                if (mode == LoadSceneMode.Single)
                {
                    foreach (var root in Loop.Live.Where(g => g.transform.parent == null && !g.isAsset).ToList()) Loop.DestroyNow(root);
                    loaded.Clear();
                }
                if (!loaded.TryGetValue(name, out var roots)) loaded[name] = roots = new List<GameObject>();
                // Each load adds one root built by Placeholders.Build from the host table's entry,
                // where Unity loads the objects saved in the scene itself.
                roots.Add(Placeholders.Build(name, types, false));
                lastLoaded = name;
                EngineHost.SceneLoaded?.Invoke(name);
            }
        }

        public static bool UnloadScene(string sceneName)
        {
            if (!loaded.Remove(sceneName, out var roots)) return false;
            foreach (var root in roots) Loop.DestroyNow(root);
            return true;
        }
    }
}
