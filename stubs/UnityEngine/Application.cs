// Stand-ins for Unity's Application, Screen, SystemInfo, QualitySettings and their enums: a phone's fixed answers.
// The app runs as an Android build with its own identifier (neither the product's nor the test one, so the code
// takes its development hosts); persistentDataPath is the folder that UNITY_PERSISTENT_DATA names, else one
// under the temporary folder; OpenURL records the URLs that it was asked to open.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        // The URLs that the code asked to open (a browser, a store, a mail app), oldest first.
        public static readonly List<string> OpenedURLs = new List<string>();

        public static string identifier { get { return "com.example.enginestandin"; } }
        public static string version { get { return "1.0.0"; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static int targetFrameRate { get; set; } = -1;
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "unity-persistent-data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void OpenURL(string url)
        {
            OpenedURLs.Add(url);
            Debug.Log("OpenURL: " + url);
        }

        // The player has no process to end here: the start decides when to stop.
        public static void Quit() { Debug.Log("Application.Quit"); }
    }

    public static class SleepTimeout
    {
        public const int SystemSetting = -2;
    }

    // A landscape phone screen of 1920 x 1080 pixels.
    public static class Screen
    {
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
        public static float dpi { get { return 400f; } }
        public static Rect safeArea { get { return new Rect(0f, 0f, width, height); } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SystemInfo
    {
        public static int systemMemorySize { get { return 4096; } }
        public static string deviceModel { get { return "Engine stand-in"; } }
        public static string operatingSystem { get { return "Android OS 12 / API-31"; } }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
        public static int masterTextureLimit { get; set; }
        public static int GetQualityLevel() { return 2; }
    }
}
