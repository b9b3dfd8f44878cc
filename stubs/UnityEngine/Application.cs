// Stand-in for UnityEngine.Application: platform, paths under a folder on this machine, Quit ending the loop.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum UserAuthorization { WebCam = 1, Microphone = 2 }
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static partial class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        // The player's folders live under $UNITY_PLAYER_DIR, or under the temp folder when it is unset.
        static string Root
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("UNITY_PLAYER_DIR");
                if (string.IsNullOrEmpty(root)) root = Path.Combine(Path.GetTempPath(), "unity-player");
                return root;
            }
        }
        static string Folder(string name)
        {
            string path = Path.Combine(Root, name);
            Directory.CreateDirectory(path);
            return path.Replace('\\', '/');
        }
        public static string persistentDataPath => Folder("persistent");
        public static string dataPath => Folder("Data");
        // StreamingAssets ship with the program: the folder of that name shipped with the main code when there is one.
        public static string streamingAssetsPath => (ShippedFolder("StreamingAssets") ?? Folder("Data/StreamingAssets")).Replace('\\', '/');

        // A folder shipped with the main code: beside the program, or under src/ in a folder above it.
        internal static string ShippedFolder(string name)
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string beside = Path.Combine(dir.FullName, name);
                if (Directory.Exists(beside) && dir.Parent != null) return beside;
                string src = Path.Combine(dir.FullName, "src", name);
                if (Directory.Exists(src)) return src;
            }
            return null;
        }
        public static string temporaryCachePath => Folder("cache");

        /// <summary>
        /// Always LinuxPlayer here, whatever the machine. Unity reports the platform it actually
        /// runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isMobilePlatform => false;
        public static bool isPlaying => true;
        public static bool isFocused => true;
        public static string version => "1.0";
        public static string productName => "Program";
        public static string identifier => "";
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        public static void Quit() => Quit(0);
        /// <summary>
        /// The exit code is not passed on here. Unity ends the process with it.
        /// </summary>
        public static void Quit(int exitCode)
        {
            if (PlayerLoop.QuitRequested) return;
            PlayerLoop.Quit();
        }
        public static void CancelQuit() { }
        /// <summary>
        /// Only a log line is written here. Unity opens the address with the system's default
        /// handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode)
        {
            return AsyncOperation.Done();
        }
        public static bool HasUserAuthorization(UserAuthorization mode) => false;

        internal static void Log(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);
    }
}
