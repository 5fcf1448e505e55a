// Stand-in for Unity's PlayerPrefs: kept in one file under Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public static class PlayerPrefs {
        private static Dictionary<string, string> prefs;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        private static Dictionary<string, string> Prefs {
            get {
                if (prefs == null) {
                    prefs = File.Exists(FilePath) ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
                }
                return prefs;
            }
        }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static string GetString(string key) { return HasKey(key) ? Prefs[key] : ""; }
        /// <summary>
        /// Text that isn't a number throws here; Unity returns the default for a key of another
        /// type.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) { return HasKey(key) ? int.Parse(Prefs[key]) : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return HasKey(key) ? float.Parse(Prefs[key], CultureInfo.InvariantCulture) : defaultValue; }
        public static void SetString(string key, string value) { Prefs[key] = value ?? ""; }
        public static void SetInt(string key, int value) { Prefs[key] = value.ToString(); }
        public static void SetFloat(string key, float value) { Prefs[key] = value.ToString(CultureInfo.InvariantCulture); }

        public static void DeleteAll() {
            Prefs.Clear();
            Save();
        }

        /// <summary>
        /// Prefs reach the file only through Save; Unity also saves on quit.
        /// </summary>
        public static void Save() {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Prefs.Select(p => p.Key + "\t" + p.Value));
        }
    }
}
