// Stand-in for Unity's UnityEngine.SceneManagement: scenes are builders that the host registers; loading runs one.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int handle;
        internal Scene(int handle, string name, int buildIndex) { this.handle = handle; this.name = name; this.buildIndex = buildIndex; }
        public string name { get; }
        public int buildIndex { get; }
        public bool IsValid() => handle != 0;
        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
        public override bool Equals(object o) => o is Scene s && s.handle == handle;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        internal static readonly List<(string name, Action build)> registry = new List<(string, Action)>();
        internal static readonly List<Scene> loaded = new List<Scene>();
        internal static Scene activeScene, buildingScene, dontDestroyScene = new Scene(-1, "DontDestroyOnLoad", -1);
        internal static int nextHandle;

        // Unity loads the scene at the next frame; EngineHost.Frame does it first thing.
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) =>
            EngineHost.pendingLoads.Add((sceneName, mode, null, Time.frameCount + 1));

        public static Scene GetActiveScene() => activeScene;
        public static Scene GetSceneByBuildIndex(int buildIndex) => loaded.FirstOrDefault(s => s.buildIndex == buildIndex);

        // Unloads (single) and builds a scene at once; Awake/OnEnable of its objects run after its builder returns.
        internal static void Load(string sceneName, LoadSceneMode mode)
        {
            // The build index here is the builder's position in the registry, whereas Unity takes
            // it from the build settings list.
            int index = registry.FindIndex(r => r.name == sceneName);
            if (index < 0)
            {
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            var scene = new Scene(++nextHandle, sceneName, index);
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject g in EngineHost.objects.Where(g => !g.isAsset && g.transform.parent == null && g.sceneField != dontDestroyScene).ToArray())
                    EngineHost.DestroyNow(g);
                loaded.Clear();
                activeScene = scene;
            }
            loaded.Add(scene);
            EngineHost.holdDepth++;
            buildingScene = scene;
            try { registry[index].build(); }
            finally { buildingScene = default; EngineHost.holdDepth--; }
            EngineHost.FlushAwake();
        }
    }
}
