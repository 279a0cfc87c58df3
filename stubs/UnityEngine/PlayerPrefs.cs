// Stand-in for the Unity engine (Unity is the host and cannot run here): PlayerPrefs, kept in a file under persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class PlayerPrefs
    {
        private static readonly object gate = new object();
        private static JObject values;
        private static string loadedFrom;

        private static string FilePath
        {
            get { return Path.Combine(Host.PersistentDataPath, "PlayerPrefs.json"); }
        }

        // The values of the file under the current persistentDataPath (read again when the path changes).
        private static JObject Values()
        {
            string path = FilePath;
            if (values == null || loadedFrom != path)
            {
                values = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
                loadedFrom = path;
            }
            return values;
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            lock (gate)
            {
                JToken value = Values()[key];
                return value != null && value.Type == JTokenType.Integer ? (int)value : defaultValue;
            }
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            lock (gate)
            {
                JToken value = Values()[key];
                return value != null && value.Type == JTokenType.String ? (string)value : defaultValue;
            }
        }

        public static void SetInt(string key, int value)
        {
            lock (gate)
            {
                Values()[key] = value;
                // Each set or delete writes the whole file at once here, while Unity keeps changes
                // in memory until Save or quit.
                Write();
            }
        }

        public static void SetString(string key, string value)
        {
            lock (gate)
            {
                Values()[key] = value ?? "";
                Write();
            }
        }

        public static void DeleteKey(string key)
        {
            lock (gate)
            {
                Values().Remove(key);
                Write();
            }
        }

        public static void Save()
        {
            lock (gate)
            {
                Write();
            }
        }

        private static void Write()
        {
            Directory.CreateDirectory(Host.PersistentDataPath);
            File.WriteAllText(FilePath, Values().ToString());
        }

        internal static void Reset()
        {
            lock (gate)
            {
                values = null;
            }
        }
    }
}
