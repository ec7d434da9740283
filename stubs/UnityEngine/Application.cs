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
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        Afrikaans = 0,
        Arabic = 1,
        Basque = 2,
        Belarusian = 3,
        Bulgarian = 4,
        Catalan = 5,
        Chinese = 6,
        Czech = 7,
        Danish = 8,
        Dutch = 9,
        English = 10,
        Estonian = 11,
        Faroese = 12,
        Finnish = 13,
        French = 14,
        German = 15,
        Greek = 16,
        Hebrew = 17,
        Hungarian = 18,
        Icelandic = 19,
        Indonesian = 20,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Latvian = 24,
        Lithuanian = 25,
        Norwegian = 26,
        Polish = 27,
        Portuguese = 28,
        Romanian = 29,
        Russian = 30,
        SerboCroatian = 31,
        Slovak = 32,
        Slovenian = 33,
        Spanish = 34,
        Swedish = 35,
        Thai = 36,
        Turkish = 37,
        Ukrainian = 38,
        Vietnamese = 39,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42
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
        // The folder that holds the game's assets (StreamingAssets sits inside it).
        public static string dataPath => Path.GetDirectoryName(Path.GetFullPath(EngineHost.StreamingAssetsPath).TrimEnd('/', '\\'));

        public static string identifier => "com.citybuilder.game";
        public static string version => "1.0.0";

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
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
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
