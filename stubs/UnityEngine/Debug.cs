// Stand-in for Unity's Debug: the log is kept for the host to show.
using System.Collections.Generic;

namespace UnityEngine {
    public static class Debug {
        public static readonly List<string> log = new List<string>();

        public static void Log(object message) { log.Add("" + message); }
        public static void LogError(object message) { log.Add("Error: " + message); }
    }
}
