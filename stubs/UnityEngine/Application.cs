// Stands in for Unity's Application, Screen, Input, SystemInfo, Handheld, Ping and Debug. The paths come from the
// environment (UNITY_PERSISTENT_DATA_PATH, UNITY_TEMPORARY_CACHE_PATH, UNITY_DATA_PATH, UNITY_STREAMING_ASSETS_PATH)
// with a temporary folder as default; Screen and Input hold what the host sets; Debug writes to the console.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Unknown = 42 }
    public enum DeviceType { Unknown, Handheld, Console, Desktop }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None = 0, Escape = 27 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        internal static LogCallback logCallback;

        static string Dir(string variable, string sub)
        {
            var path = Environment.GetEnvironmentVariable(variable);
            if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "unity-player", sub);
            Directory.CreateDirectory(path);
            return path;
        }
        public static string persistentDataPath => Dir("UNITY_PERSISTENT_DATA_PATH", "persistent");
        public static string temporaryCachePath => Dir("UNITY_TEMPORARY_CACHE_PATH", "cache");
        public static string dataPath => Dir("UNITY_DATA_PATH", "data");
        // On Android (the platform here) a URL that WWW reads, not a path for file access.
        public static string streamingAssetsPath => new Uri(Dir("UNITY_STREAMING_ASSETS_PATH", "streaming")).AbsoluteUri;

        /// <summary>
        /// The platform is always Android here, whatever the host is, whereas Unity reports the
        /// platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isPlaying => true;
        public static bool genuine => true;     // the build is not altered
        public static int targetFrameRate { get; set; } = -1;
        public static SystemLanguage systemLanguage => SystemLanguage.Japanese;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string loadedLevelName => SceneManagement.SceneManager.lastLoaded;

        /// <summary>
        /// The link is only printed, whereas Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine($"[OpenURL] {url}");
        /// <summary>
        /// Only a line is printed and the process goes on, whereas Unity's Quit ends the player.
        /// </summary>
        public static void Quit() => Console.WriteLine("[Quit]");
        public static void RegisterLogCallback(LogCallback handler) => logCallback = handler;
    }

    public static class Screen
    {
        public static int width { get; set; } = 640;
        public static int height { get; set; } = 1136;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        /// <summary>
        /// This stub always gives false, so no key press ever reaches the game.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) => false;
    }

    public static class SystemInfo
    {
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static string deviceModel => "Host";
        // Stable for the machine, as a device's id is; the setting UNITY_DEVICE_ID makes another device of it.
        public static string deviceUniqueIdentifier =>
            Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(
                Environment.GetEnvironmentVariable("UNITY_DEVICE_ID") ?? Environment.MachineName))).ToLowerInvariant();
        public static bool supportsImageEffects => true;
    }

    public static class Handheld
    {
        public static void Vibrate() { }
    }

    // Pings are not sent: the answer is there at once.
    public sealed class Ping
    {
        public Ping(string address) { }
        public bool isDone => true;
        public int time => 0;
    }

    public static class Debug
    {
        static void Write(LogType type, object message)
        {
            var text = message?.ToString() ?? "Null";
            (type == LogType.Log ? Console.Out : Console.Error).WriteLine(type == LogType.Log ? text : $"{type}: {text}");
            // The callback always gets an empty stack trace here, whereas Unity passes the trace
            // of the logged call.
            Application.logCallback?.Invoke(text, "", type);
        }
        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);
    }
}
