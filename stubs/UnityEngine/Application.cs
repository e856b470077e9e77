// Stand-in for the Unity engine's Application: data folders on disk, platform facts and Quit (which ends the frame loop).
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string persistentPath;

        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }
        public static bool isConsolePlatform { get { return false; } }
        public static RuntimePlatform platform
        {
            get
            {
                if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
                if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                // Any other language gives Unknown here; Unity names many more languages.
                switch (culture.TwoLetterISOLanguageName)
                {
                    case "zh": return culture.Name.Contains("Hant") || culture.Name.EndsWith("TW") || culture.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                    case "id": return SystemLanguage.Indonesian;
                    case "ja": return SystemLanguage.Japanese;
                    case "ko": return SystemLanguage.Korean;
                    case "th": return SystemLanguage.Thai;
                    case "en": return SystemLanguage.English;
                    default: return SystemLanguage.Unknown;
                }
            }
        }
        public static int targetFrameRate { get; set; } = -1;
        public static NetworkReachability internetReachability
        {
            get { return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        public static string persistentDataPath
        {
            get
            {
                if (persistentPath == null)
                {
                    string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    persistentPath = Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH")
                        ?? Path.Combine(string.IsNullOrEmpty(root) ? Path.GetTempPath() : root, "Game");
                    Directory.CreateDirectory(persistentPath);
                }
                return persistentPath;
            }
        }

        public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }
        /// <summary>
        /// True for any name, unlike Unity, which gives false for a scene not in the build.
        /// </summary>
        public static bool CanStreamedLevelBeLoaded(string levelName) { return true; }

        public static void Quit() { EngineLoop.quitRequested = true; }

        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
    }

    public enum SystemLanguage
    {
        Chinese = 6, English = 10, Indonesian = 26, Japanese = 22, Korean = 23, Thai = 36, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
}
