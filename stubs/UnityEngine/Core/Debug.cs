// Stand-in for UnityEngine's Debug and LogType: the engine can't run here; logs go to a host hook and standard output.
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        static readonly object gate = new object();

        /// <summary>Host-side: raised for every log line (from any thread), before Application's log events.</summary>
        public static event Action<LogType, string> LogReceived;

        /// <summary>Host-side: whether log lines are also written to standard output as "[Log] ...", "[Warning] ...", "[Error] ...".</summary>
        public static bool WriteToConsole { get; set; } = true;

        public static void Log(object message) => Write(LogType.Log, message, "");
        public static void Log(object message, Object context) => Write(LogType.Log, message, "");
        public static void LogWarning(object message) => Write(LogType.Warning, message, "");
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message, "");
        public static void LogError(object message) => Write(LogType.Error, message, "");
        public static void LogError(object message, Object context) => Write(LogType.Error, message, "");
        public static void LogException(Exception exception) => Write(LogType.Exception, $"{exception.GetType().Name}: {exception.Message}", exception.StackTrace ?? "");
        public static void LogException(Exception exception, Object context) => LogException(exception);

        /// <summary>Drawing for the editor's scene view: nothing to draw here.</summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }

        /// <summary>Pauses the editor: there is no editor here, so nothing happens.</summary>
        public static void Break() { }

        static void Write(LogType type, object message, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            lock (gate)
            {
                if (WriteToConsole)
                    Console.WriteLine($"[{(type == LogType.Assert ? "Error" : type.ToString())}] {text}");
                LogReceived?.Invoke(type, text);
            }
            Application.RaiseLog(text, stackTrace, type);
        }
    }
}
