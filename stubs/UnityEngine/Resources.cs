// Stand-in for Unity's UnityEngine.Resources: loads the assets that the host registered by path (EngineHost.RegisterResource).
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object =>
            (T)EngineHost.resources.FirstOrDefault(r => Same(r.path, path) && r.asset is T).asset;

        // Everything in the folder and its subfolders (or at the path itself).
        public static Object[] LoadAll(string path) =>
            EngineHost.resources.Where(r => path == "" || Same(r.path, path) || r.path.StartsWith(path.TrimEnd('/') + "/", StringComparison.OrdinalIgnoreCase))
                .Select(r => r.asset).ToArray();

        static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }
}
