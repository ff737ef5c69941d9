// Stand-in for UnityEngine's Application, Screen, Resolution and SystemInfo: the engine can't run here; host-set values for the project's scripts.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, tvOS = 31 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static string dataPath;

        public static bool isPlaying => true;

        /// <summary>The platform the scripts believe they run on; settable by the host (default WindowsPlayer).</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;

        public static string identifier { get; set; } = "com.company.game";
        public static string version { get; set; } = "1.0";
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// Folder for saved data: the host's setting, else the GAME_DATA_PATH environment variable, else
        /// a folder under the system temp dir. Created on first use.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = dataPath ?? Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "engine-standin-data");
                Directory.CreateDirectory(path);
                return path;
            }
            set => dataPath = value;
        }

        /// <summary>Raised on the main thread for each log line.</summary>
        public static event LogCallback logMessageReceived;
        /// <summary>Raised for each log line on the thread that logged it.</summary>
        public static event LogCallback logMessageReceivedThreaded;
        public static event Action quitting;

        /// <summary>Host-side: set once Quit has been called.</summary>
        public static bool QuitRequested { get; private set; }

        /// <summary>Logs the URL; nothing is opened.</summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

        /// <summary>Sends OnApplicationQuit to the active scripts, raises quitting and sets QuitRequested; the host decides when to stop.</summary>
        public static void Quit()
        {
            if (QuitRequested) return;
            QuitRequested = true;
            EngineLoop.SendToActive("OnApplicationQuit");
            quitting?.Invoke();
        }

        internal static void ResetQuit() { QuitRequested = false; }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() => $"{width} x {height} @ {refreshRate}Hz";
    }

    /// <summary>The display. Width, height, dpi and the resolution list are host settings.</summary>
    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi { get; set; } = 96f;
        public static bool fullScreen { get; set; } = true;

        /// <summary>Supported resolutions, lowest first.</summary>
        public static Resolution[] resolutions { get; set; } =
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
        };

        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class SystemInfo
    {
        /// <summary>Megabytes of system memory (host setting; default 8192).</summary>
        public static int systemMemorySize { get; set; } = 8192;
    }
}
