// Stand-in for UnityEngine.Application: data folders (GAME_DATA_DIR, StreamingAssets beside the program),
// platform, version, OpenURL (printed; a mailto link unescaped, as a mail app shows it), Quit and the log event.
using System;
using System.IO;
using System.Runtime.InteropServices;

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

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7,
        Danish = 8, Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15,
        Greek = 16, Hebrew = 17, Hungarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22,
        Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29,
        Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36,
        Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
    }

    public static partial class Application
    {
        // Environment variables read by this stand-in.
        public const string DataDirVariable = "GAME_DATA_DIR";
        public const string PlatformVariable = "GAME_PLATFORM";
        public const string VersionVariable = "GAME_VERSION";

        private static NetworkReachability s_Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static event Action quitting;
        public static event Action<bool> focusChanged;
        public static event Action lowMemory;

        // $GAME_DATA_DIR, or ./data under the current directory; made on first use.
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable(DataDirVariable);
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "data");
                dir = Path.GetFullPath(dir);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static string temporaryCachePath
        {
            get
            {
                string dir = Path.Combine(persistentDataPath, "cache");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        // The StreamingAssets folder next to the running program.
        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        public static string dataPath
        {
            get { return AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar); }
        }

        public static string absoluteURL { get { return string.Empty; } }

        // $GAME_PLATFORM (a RuntimePlatform name such as IPhonePlayer or Android), else the player of this OS.
        public static RuntimePlatform platform
        {
            get
            {
                string p = Environment.GetEnvironmentVariable(PlatformVariable);
                RuntimePlatform parsed;
                if (!string.IsNullOrEmpty(p) && Enum.TryParse(p, true, out parsed)) return parsed;
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return RuntimePlatform.WindowsPlayer;
                if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }

        public static bool isMobilePlatform
        {
            get { RuntimePlatform p = platform; return p == RuntimePlatform.IPhonePlayer || p == RuntimePlatform.Android; }
        }

        public static bool isConsolePlatform { get { return false; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isFocused { get { return true; } }
        public static bool isBatchMode { get { return true; } }
        public static bool runInBackground { get; set; }

        // $GAME_VERSION, else 1.0.0.
        public static string version
        {
            get
            {
                string v = Environment.GetEnvironmentVariable(VersionVariable);
                return string.IsNullOrEmpty(v) ? "1.0.0" : v;
            }
        }

        public static string unityVersion { get { return "stand-in"; } }
        public static string identifier { get { return "com.lanvatia.bidwhist"; } }
        public static string productName { get { return "Bid Whist"; } }
        public static string companyName { get { return "LanvaTia"; } }
        public static string buildGUID { get { return string.Empty; } }
        public static string installerName { get { return string.Empty; } }
        public static string cloudProjectId { get { return string.Empty; } }
        public static bool genuine { get { return true; } }
        public static bool genuineCheckAvailable { get { return false; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool isShowingSplashScreen { get { return false; } }
        public static bool isQuitting { get; private set; }

        public static NetworkReachability internetReachability { get { return s_Reachability; } }

        // Stand-in only: lets a host or test take the network away.
        public static void SetInternetReachability(NetworkReachability value) { s_Reachability = value; }

        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("OpenURL: " + (url.StartsWith("mailto:") ? WWW.UnEscapeURL(url) : url));
            Console.Out.Flush();
        }

        // There is no player to close: raises quitting and records the request (isQuitting) for the host.
        public static void Quit() { Quit(0); }

        public static void Quit(int exitCode)
        {
            if (isQuitting) return;
            isQuitting = true;
            QuitExitCode = exitCode;
            Action handler = quitting;
            if (handler != null) handler();
        }

        // Stand-in only: the code given to Quit().
        public static int QuitExitCode { get; private set; }

        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod)
        {
            return false;
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            LogCallback threaded = logMessageReceivedThreaded;
            try
            {
                if (handler != null) handler(condition, stackTrace, type);
                if (threaded != null) threaded(condition, stackTrace, type);
            }
            catch (Exception)
            {
                // A failing log listener must not break the caller.
            }
        }

        internal static void ResetState()
        {
            isQuitting = false;
            QuitExitCode = 0;
            s_Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }
}
