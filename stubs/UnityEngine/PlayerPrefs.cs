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
    public static class PlayerPrefs
    {
        const string FileName = "playerprefs.txt";
        static readonly Dictionary<string, int> s_Values = new Dictionary<string, int>();
        static string s_Folder;

        // After a reset the file is read again, even from the same folder.
        static PlayerPrefs() { EngineHost.Resetting += () => s_Folder = null; }

        static Dictionary<string, int> Values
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
                if (parts[0] == "i" && int.TryParse(Unescape(parts[2]), NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
                    s_Values[Unescape(parts[1])] = i;
            }
        }

        /// <summary>
        /// Unity writes preferences to disk only on PlayerPrefs.Save or when the application quits;
        /// this stub rewrites the whole file from the dictionary after every SetInt.
        /// </summary>
        static void Save()
        {
            Dictionary<string, int> values = Values;
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, int> kv in values)
                sb.Append("i\t").Append(Escape(kv.Key)).Append('\t').Append(kv.Value.ToString(CultureInfo.InvariantCulture)).Append('\n');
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

        public static void SetInt(string key, int value)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            Values[key] = value;
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int i) ? i : defaultValue;
    }
}
