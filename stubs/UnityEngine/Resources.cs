// Stand-in for Unity's UnityEngine.Resources: loads the assets that the host registered by path (EngineHost.RegisterResource).
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type) =>
            EngineHost.resources.FirstOrDefault(r => Same(r.path, path) && type.IsInstanceOfType(r.asset)).asset;

        // Everything in the folder and its subfolders (or at the path itself).
        public static Object[] LoadAll(string path) => LoadAll<Object>(path);
        public static T[] LoadAll<T>(string path) where T : Object =>
            EngineHost.resources.Where(r => (path == "" || Same(r.path, path) || r.path.StartsWith(path.TrimEnd('/') + "/", StringComparison.OrdinalIgnoreCase)) && r.asset is T)
                .Select(r => (T)r.asset).ToArray();

        static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }
}
