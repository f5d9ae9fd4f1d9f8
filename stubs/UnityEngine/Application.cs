// Stand-in for the Unity engine: Application, Screen, Debug (log to standard error), UnityException.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>The folder named by PERSISTENT_DATA_PATH (read at each access), else LocalApplicationData/orchard; created when missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "orchard");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        /// <summary>As the host quits: OnApplicationPause/Focus/Quit on every script.</summary>
        public static void Quit() => EngineHost.Quit();
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 here, unlike Unity, which reports the actual screen or window
        /// size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        /// <summary>
        /// Always the whole screen here, unlike Unity, which can leave out notches and rounded
        /// corners.
        /// </summary>
        public static Rect safeArea => new Rect(0, 0, width, height);
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }
        void Log(LogType logType, object message);
    }

    public class Logger : ILogger
    {
        public bool logEnabled { get; set; } = true;

        public void Log(LogType logType, object message)
        {
            if (logEnabled) Console.Error.WriteLine((logType == LogType.Log ? "" : logType + ": ") + (message ?? "Null"));
        }
    }

    /// <summary>Writes to standard error while unityLogger.logEnabled.</summary>
    public static class Debug
    {
        public static ILogger unityLogger { get; } = new Logger();

        public static void Log(object message) => unityLogger.Log(LogType.Log, message);
        public static void LogWarning(object message) => unityLogger.Log(LogType.Warning, message);
        public static void LogError(object message) => unityLogger.Log(LogType.Error, message);
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
