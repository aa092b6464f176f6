// Stands in for Unity's engine: Debug, Time, Application, Screen and Input (host-settable device state).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        static string Text(object message) { return message == null ? "Null" : message.ToString(); }
        public static void Log(object message) { Console.Error.WriteLine(Text(message)); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + Text(message)); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + Text(message)); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    /// <summary>
    /// Unity's enum also has ReachableViaCarrierDataNetwork, with value 1.
    /// </summary>
    public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

    /// <summary>Application state; the paths and reachability are set by the host.</summary>
    public static class Application
    {
        static string persistent, cache, data;
        /// <summary>
        /// These paths are settable so the host can choose the folders, and the getter creates the
        /// folder; in Unity these path properties are read-only.
        /// </summary>
        public static string persistentDataPath { get { return Dir(persistent); } set { persistent = value; } }
        public static string temporaryCachePath { get { return Dir(cache); } set { cache = value; } }
        public static string dataPath { get { return data; } set { data = value; } }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        public static NetworkReachability internetReachability { get; set; }
        public static int targetFrameRate { get; set; }
        public static bool QuitRequested;
        public static readonly List<string> OpenedURLs = new List<string>();

        static Application() { ResetToDefaults(); }

        static string Dir(string p) { Directory.CreateDirectory(p); return p; }

        internal static void ResetToDefaults()
        {
            string root = Path.Combine(Path.GetTempPath(), "unity-standin");
            persistent = Path.Combine(root, "persistent");
            cache = Path.Combine(root, "cache");
            data = Path.Combine(root, "data");
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            targetFrameRate = -1;
            QuitRequested = false;
            OpenedURLs.Clear();
        }

        /// <summary>Sends OnApplicationQuit to the scripts of active objects, saves PlayerPrefs and flags the quit for the host.</summary>
        public static void Quit()
        {
            if (QuitRequested) return;
            QuitRequested = true;
            EngineLoop.Broadcast("OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
            OpenedURLs.Add(url);
        }
    }

    public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3 }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        internal static void ResetToDefaults()
        {
            orientation = ScreenOrientation.Portrait;
            sleepTimeout = SleepTimeout.SystemSetting;
        }
    }

    /// <summary>Device input; the host sets it.</summary>
    public static class Input
    {
        /// <summary>
        /// Both properties are settable so the host can feed them; in Unity they are read-only.
        /// </summary>
        public static Vector3 acceleration { get; set; }
        public static bool anyKeyDown { get; set; }
    }
}
