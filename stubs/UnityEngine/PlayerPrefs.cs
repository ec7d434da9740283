// Stand-in for the Unity engine's PlayerPrefs (UnityEngine): written from the game's calls.
// Kept in "playerprefs.txt" in the folder Application.persistentDataPath names, one entry a line
// (type, key, value, tab-separated); read again when that folder changes, written on each change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class PlayerPrefsException : Exception
    {
        public PlayerPrefsException(string error) : base(error) { }
    }

    public static class PlayerPrefs
    {
        const string FileName = "playerprefs.txt";
        static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
        static string s_Folder;

        // After a reset the file is read again, even from the same folder.
        static PlayerPrefs() { EngineHost.Resetting += () => s_Folder = null; }

        static Dictionary<string, object> Values
        {
            get
            {
                string folder = Application.persistentDataPath;
                if (s_Folder != folder) Load(folder);
                return s_Values;
            }
        }

        static void Load(string folder)
        {
            s_Values.Clear();
            s_Folder = folder;
            string file = Path.Combine(folder, FileName);
            if (!File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]), value = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "i": if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) s_Values[key] = i; break;
                    case "f": if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) s_Values[key] = f; break;
                    case "s": s_Values[key] = value; break;
                }
            }
        }

        public static void Save()
        {
            Dictionary<string, object> values = Values;
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in values)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string text = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(text)).Append('\n');
            }
            Directory.CreateDirectory(s_Folder);
            File.WriteAllText(Path.Combine(s_Folder, FileName), sb.ToString(), new UTF8Encoding(false));
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s)
        {
            if (s.IndexOf('\\') < 0) return s;
            StringBuilder sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else sb.Append(c);
            }
            return sb.ToString();
        }

        static void Set(string key, object value)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            Values[key] = value;
            Save();
        }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");

        // A key read as another type than it was stored gives the default, as in the engine.
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }
}
