// Stand-in for Unity's Application: a phone build; opening a URL is logged.
using System.IO;

namespace UnityEngine {
    public static class Application {
        public static bool isEditor = false;
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "BotLibreUnity");

        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }
}
