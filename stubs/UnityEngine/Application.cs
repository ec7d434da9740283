// Stand-in for the Unity engine's Application, RuntimePlatform, SystemLanguage and NetworkReachability
// (UnityEngine): written from the game's calls. The player is an Android player; paths come from
// EngineHost's settings; the system language is a setting (env GAME_LANGUAGE, default ChineseSimplified).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        ChineseSimplified = 40,
        ChineseTraditional = 41
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;

        public static string persistentDataPath => EngineHost.PersistentDataPath;
        public static string streamingAssetsPath => EngineHost.StreamingAssetsPath;

        public static string identifier => "com.citybuilder.game";

        // Settings: the device's language and network state. Tests may set them.
        public static SystemLanguage systemLanguage { get; set; } = LanguageFromEnvironment();
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        static SystemLanguage LanguageFromEnvironment()
        {
            string name = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
            if (!string.IsNullOrEmpty(name) && Enum.TryParse(name.Trim(), true, out SystemLanguage lang) && Enum.IsDefined(typeof(SystemLanguage), lang))
                return lang;
            return SystemLanguage.ChineseSimplified;
        }

        // Raised once when Application.Quit is called; the player stops when isQuitRequested is set.
        public static event Action quitting;
        public static bool isQuitRequested { get; private set; }

        public static void Quit()
        {
            if (isQuitRequested) return;
            isQuitRequested = true;
            quitting?.Invoke();
        }

        static Application()
        {
            EngineHost.Resetting += () => isQuitRequested = false;
        }
    }

    public static class Screen
    {
        public static int width { get; } = 1080;
        public static int height { get; } = 1920;
    }

    public static class SystemInfo
    {
        static string s_Folder, s_Id;

        static SystemInfo() { EngineHost.Resetting += () => s_Folder = null; }

        // A GUID kept in the persistent data folder, so one folder is one device.
        public static string deviceUniqueIdentifier
        {
            get
            {
                string folder = Application.persistentDataPath;
                if (s_Id != null && s_Folder == folder) return s_Id;
                string file = Path.Combine(folder, "device_id.txt");
                string id = File.Exists(file) ? File.ReadAllText(file).Trim() : null;
                if (string.IsNullOrEmpty(id))
                {
                    id = Guid.NewGuid().ToString("N");
                    Directory.CreateDirectory(folder);
                    File.WriteAllText(file, id);
                }
                s_Folder = folder;
                s_Id = id;
                return id;
            }
        }
    }
}
