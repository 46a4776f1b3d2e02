// Stand-in for UnityEngine.Debug: writes log lines to the console (or to Debug.Output) and raises Application.logMessageReceived.
using System;
using System.IO;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static partial class Debug
    {
        private static readonly object s_Lock = new object();
        private static TextWriter s_Output;

        // Stand-in only: where log lines go (default: the console's standard output at the time of writing).
        public static TextWriter Output
        {
            get { return s_Output ?? Console.Out; }
            set { s_Output = value; }
        }

        public static readonly Logger unityLogger = new Logger();

        /// <summary>
        /// Settable here and true by default; in Unity it is read-only and reflects the kind of
        /// build.
        /// </summary>
        public static bool isDebugBuild { get; set; } = true;

        public static void Log(object message) { Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }

        public static void LogWarning(object message) { Write(LogType.Warning, message); }

        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }

        public static void LogException(Exception exception) { LogException(exception, null); }

        public static void LogException(Exception exception, Object context)
        {
            Write(LogType.Exception, exception, exception != null ? exception.StackTrace : null);
        }

        public static void LogAssertion(object message) { Write(LogType.Assert, message); }

        // The editor's pause; the player ignores it.
        public static void Break() { }

        private static void Write(LogType type, object message, string stackTrace = null)
        {
            if (!unityLogger.IsLogTypeAllowed(type)) return;
            string text = message == null ? "Null" : message.ToString();
            string line;
            switch (type)
            {
                case LogType.Warning: line = "[warning] " + text; break;
                case LogType.Error: line = "[error] " + text; break;
                case LogType.Assert: line = "[assert] " + text; break;
                case LogType.Exception: line = "[exception] " + text; break;
                default: line = text; break;
            }
            lock (s_Lock)
            {
                Output.WriteLine(line);
                Output.Flush();
            }
            // Only LogException passes a stack trace, so other messages reach logMessageReceived
            // with an empty one, where Unity normally supplies a trace for them too.
            Application.RaiseLog(text, stackTrace ?? string.Empty, type);
        }
    }

    // Stand-in for UnityEngine.Logger (Debug.unityLogger): only the on/off switch and the type filter.
    public partial class Logger
    {
        public bool logEnabled { get; set; } = true;
        public LogType filterLogType { get; set; } = LogType.Log;

        public bool IsLogTypeAllowed(LogType logType)
        {
            if (!logEnabled) return false;
            if (logType == LogType.Exception) return true;
            if (filterLogType == LogType.Exception) return false;
            return (int)logType <= (int)filterLogType;
        }

        public void Log(object message) { Debug.Log(message); }
        public void Log(LogType logType, object message)
        {
            switch (logType)
            {
                case LogType.Warning: Debug.LogWarning(message); break;
                case LogType.Error: Debug.LogError(message); break;
                case LogType.Assert: Debug.LogAssertion(message); break;
                // LogType.Exception falls through to here, so it is logged and filtered as a plain
                // Log, whereas Unity's Logger keeps the given type.
                default: Debug.Log(message); break;
            }
        }
    }
}
