// Stand-in for Unity's engine: Application (paths, platform, version, URLs, quit, log callback).
// The start (stubs/Player) sets isEditor and platform before the first scene.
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
        WebGLPlayer = 17,
        Switch = 32
    }

    public static class Application
    {
        /// <summary>Environment variable naming the folder that persistentDataPath returns.</summary>
        public const string DataPathVariable = "GAME_DATA_PATH";

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        /// <summary>Settable by the start: true acts as the editor's play mode.</summary>
        public static bool isEditor { get; set; }

        /// <summary>Settable by the start; the desktop player by default.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;

        public static string version => "1.0";

        public static string identifier => "com.company.game";

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Set by Quit; the start reads it and stops running frames.</summary>
        public static bool QuitRequested { get; private set; }

        /// <summary>The folder named by GAME_DATA_PATH, else one under the user's local data; created if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(DataPathVariable);
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "game");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>The project's Assets folder, under the working folder.</summary>
        public static string dataPath => Path.Combine(Directory.GetCurrentDirectory(), "Assets");

        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");

        /// <summary>No browser here: the URL is printed.</summary>
        public static void OpenURL(string url) => Console.Out.WriteLine("OpenURL: " + url);

        public static void Quit() => QuitRequested = true;

        /// <summary>The values before the start sets them, no log listeners (Host.Reset).</summary>
        internal static void Reset()
        {
            isEditor = false;
            platform = RuntimePlatform.WindowsPlayer;
            QuitRequested = false;
            logMessageReceived = null;
        }

        internal static void RaiseLogMessage(string condition, string stackTrace, LogType type) =>
            logMessageReceived?.Invoke(condition, stackTrace, type);
    }
}
