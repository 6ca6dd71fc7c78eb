// Stand-in for Unity's Debug: each message goes to standard output with its level, unless the logger is off.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Prints each log, warning, error, exception and failed assertion to standard output with its
    /// level and raises Logged, unless unityLogger is off; context arguments are ignored, and Break
    /// and the Draw methods do nothing here, unlike Unity.
    /// </summary>
    public static class Debug
    {
        // The start and the tests may listen to what is logged (level, text).
        public static event Action<string, string> Logged;

        // Off, it drops every message, as Unity's logger does.
        public static ILogger unityLogger { get; } = new Logger();

        static void Write(string level, object message)
        {
            if (!unityLogger.logEnabled) return;
            var text = message == null ? "Null" : message.ToString();
            Console.Out.WriteLine("[" + level + "] " + text);
            Logged?.Invoke(level, text);
        }

        public static void Log(object message) { Write("Log", message); }
        public static void Log(object message, Object context) { Write("Log", message); }
        public static void LogFormat(string format, params object[] args) { Write("Log", string.Format(format, args)); }
        public static void LogWarning(object message) { Write("Warning", message); }
        public static void LogWarning(object message, Object context) { Write("Warning", message); }
        public static void LogWarningFormat(string format, params object[] args) { Write("Warning", string.Format(format, args)); }
        public static void LogError(object message) { Write("Error", message); }
        public static void LogError(object message, Object context) { Write("Error", message); }
        public static void LogErrorFormat(string format, params object[] args) { Write("Error", string.Format(format, args)); }
        public static void LogException(Exception exception) { Write("Exception", exception); }
        public static void LogException(Exception exception, Object context) { Write("Exception", exception); }
        public static void Assert(bool condition) { if (!condition) Write("Assert", "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write("Assert", message); }
        public static void Break() { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    public class Logger : ILogger
    {
        public bool logEnabled { get; set; } = true;
    }
}
