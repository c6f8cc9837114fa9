// Stand-in for Unity's Application, Screen and SystemInfo: a mobile (Android) player with a 1080x1920 portrait screen.
// persistentDataPath comes from GAME_DATA_DIR (default: ./data); Quit and OpenURL are recorded in EngineLoop.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13,
        LinuxEditor = 16, WebGLPlayer = 17,
    }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8,
        Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17,
        Hungarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25,
        Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33,
        Spanish = 34, Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40,
        ChineseTraditional = 41, Hindi = 42, Unknown = 43,
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        static string s_PersistentDataPath;
        static string s_Version;
        static SystemLanguage? s_Language;

        internal static void ResetState()
        {
            s_PersistentDataPath = null;
            s_Version = null;
            s_Language = null;
            targetFrameRate = -1;
            runInBackground = false;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                {
                    string d = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                    if (string.IsNullOrEmpty(d)) d = Path.Combine(Directory.GetCurrentDirectory(), "data");
                    d = Path.GetFullPath(d);
                    Directory.CreateDirectory(d);
                    s_PersistentDataPath = d.Replace('\\', '/');
                }
                return s_PersistentDataPath;
            }
        }

        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\').Replace('\\', '/'); } }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        public static string temporaryCachePath { get { string p = persistentDataPath + "/cache"; Directory.CreateDirectory(p); return p; } }

        /// <summary>
        /// The platform is fixed to an Android phone, whatever system the process runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isMobilePlatform { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isFocused { get { return true; } }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static string identifier { get { return "com.game.app"; } }
        public static string productName { get { return "Game"; } }
        public static string companyName { get { return "Game"; } }
        public static string unityVersion { get { return "2021.3.0f1"; } }

        public static string version
        {
            get
            {
                if (s_Version == null)
                {
                    string v = Environment.GetEnvironmentVariable("GAME_APP_VERSION");
                    s_Version = string.IsNullOrEmpty(v) ? "1.0" : v;
                }
                return s_Version;
            }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                if (s_Language == null)
                {
                    SystemLanguage l;
                    string v = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
                    s_Language = !string.IsNullOrEmpty(v) && Enum.TryParse(v, true, out l) ? l : SystemLanguage.ChineseSimplified;
                }
                return s_Language.Value;
            }
        }

        // The player (or a test) may set this to exercise the game's offline paths.
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>
        /// Quit only raises a flag and ignores the exit code, whereas Unity closes the player.
        /// </summary>
        public static void Quit() { EngineLoop.QuitRequested = true; }
        public static void Quit(int exitCode) { EngineLoop.QuitRequested = true; }
        /// <summary>
        /// The URL is only recorded and nothing is opened.
        /// </summary>
        public static void OpenURL(string url) { EngineLoop.OpenedURLs.Add(url); }
    }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        /// <summary>
        /// The dpi is fixed, and the safe area always covers the whole screen with no notch insets.
        /// </summary>
        public static float dpi { get { return 440f; } }
        public static Rect safeArea { get { return new Rect(0f, 0f, width, height); } }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static int sleepTimeout { get; set; }
        public static bool fullScreen { get; set; } = true;
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; fullScreen = fullscreen; }
    }

    public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { string v = Environment.GetEnvironmentVariable("GAME_DEVICE_ID"); return string.IsNullOrEmpty(v) ? "stand-in-device-0001" : v; }
        }
        /// <summary>
        /// These device values are fixed, except processorCount, which reports the real host.
        /// </summary>
        public static string deviceName { get { return "StandInPhone"; } }
        public static string deviceModel { get { return "StandIn Model"; } }
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }
        public static string operatingSystem { get { return "Android OS 12 / API-31"; } }
        public static int systemMemorySize { get { return 4096; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static string graphicsDeviceName { get { return "StandIn GPU"; } }
    }
}
