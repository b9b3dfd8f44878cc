// Stand-in for UnityEngine.Debug: log lines written to the console; drawing calls are inert.
using System;

namespace UnityEngine
{
    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    public partial class Logger : ILogger
    {
        public bool logEnabled { get; set; } = true;
    }

    public static partial class Debug
    {
        public static ILogger unityLogger { get; } = new Logger();

        static void Write(LogType type, object message, string stackTrace = "")
        {
            if (!unityLogger.logEnabled) return;
            string text = message?.ToString() ?? "Null";
            if (type == LogType.Log) Console.Out.WriteLine(text);
            else Console.Error.WriteLine(type + ": " + text);
            Application.Log(text, stackTrace, type);
        }

        public static void Log(object message) => Write(LogType.Log, message);
        /// <summary>
        /// The context object is ignored here, as in the other overloads that take one; Unity links
        /// the log entry to that object.
        /// </summary>
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception, exception?.StackTrace ?? "");
        public static void LogException(Exception exception, Object context) => LogException(exception);

        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
    }
}
