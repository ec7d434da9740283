// Stand-in for the Unity engine's Debug, ILogger, ILogHandler, Logger and LogType (UnityEngine):
// written from the game's calls. Messages go to the log handler of Debug.unityLogger; the default
// handler writes them to standard error.
using System;
using System.Globalization;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3
    }

    public interface ILogHandler
    {
        void LogFormat(LogType logType, Object context, string format, params object[] args);
        void LogException(Exception exception, Object context);
    }

    public interface ILogger : ILogHandler
    {
        void Log(string tag, object message);
    }

    /// <summary>
    /// Unity's Logger passes a message on only when logEnabled is true and filterLogType allows its
    /// type; this stub has neither setting, so every call goes straight to the handler.
    /// </summary>
    public class Logger : ILogger
    {
        public Logger(ILogHandler logHandler)
        {
            this.logHandler = logHandler;
        }

        public ILogHandler logHandler { get; }

        static string Text(object message) => message == null ? "Null" : message is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : message.ToString();

        public void Log(LogType logType, object message) => logHandler.LogFormat(logType, null, "{0}", Text(message));
        public void Log(string tag, object message) => logHandler.LogFormat(LogType.Log, null, "{0}: {1}", tag, Text(message));
        public void LogFormat(LogType logType, Object context, string format, params object[] args) => logHandler.LogFormat(logType, context, format, args);
        public void LogException(Exception exception, Object context) => logHandler.LogException(exception, context);
    }

    public static class Debug
    {
        class ConsoleLogHandler : ILogHandler
        {
            public void LogFormat(LogType logType, Object context, string format, params object[] args)
            {
                string text = args == null || args.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, args);
                string prefix = logType == LogType.Log ? "" : "[" + logType + "] ";
                Console.Error.WriteLine(prefix + text);
            }

            public void LogException(Exception exception, Object context)
            {
                Console.Error.WriteLine("[Exception] " + exception);
            }
        }

        static readonly Logger s_Logger = new Logger(new ConsoleLogHandler());

        public static ILogger unityLogger => s_Logger;

        public static void Log(object message) => s_Logger.Log(LogType.Log, message);
        public static void LogWarning(object message) => s_Logger.Log(LogType.Warning, message);
        public static void LogError(object message) => s_Logger.Log(LogType.Error, message);
        public static void LogErrorFormat(string format, params object[] args) => s_Logger.LogFormat(LogType.Error, null, format, args);
        public static void LogException(Exception exception) => s_Logger.LogException(exception, null);
    }
}
