// Stand-in for Unity's UnityEngine.Application and Handheld: level loading, URLs and vibration are printed or simulated.
using System;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum UserAuthorization { WebCam = 1 }

    public static class Application
    {
        public static bool isPlaying => true;
        public static string identifier => "com.DefaultCompany.Game";
        public static bool isLoadingLevel => EngineHost.pendingLoads.Any(l => l.op != null);
        public static void OpenURL(string url) => Console.WriteLine("[Application.OpenURL] " + url);

        // Loads the level in the background, done a second later (60 of the host's frames) as a phone takes; the operation is done once it has loaded.
        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation();
            EngineHost.pendingLoads.Add((name, LoadSceneMode.Single, op, Time.frameCount + 60));
            return op;
        }

        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) => new AsyncOperation { isDone = true };
        public static bool HasUserAuthorization(UserAuthorization mode) => true;
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("[Handheld.Vibrate]");
    }
}
