// Stand-in for Unity's engine: Debug logging to the console (errors to stderr); every message is
// also handed to Application.logMessageReceived, as the player does.
using System;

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

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, ToText(message), Caller());

        public static void LogWarning(object message) => Write(LogType.Warning, ToText(message), Caller());

        public static void LogError(object message) => Write(LogType.Error, ToText(message), Caller());

        public static void LogException(Exception exception) =>
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? Caller());

        private static string ToText(object message) => message == null ? "Null" : message.ToString();

        /// <summary>
        /// Returns .NET's own stack trace text, skipping this method and the Debug method that
        /// called it; Unity formats its trace text in its own way.
        /// </summary>
        private static string Caller() => new System.Diagnostics.StackTrace(2, false).ToString();

        private static void Write(LogType type, string condition, string stackTrace)
        {
            switch (type)
            {
                case LogType.Log:
                    Console.Out.WriteLine(condition);
                    break;
                case LogType.Warning:
                    Console.Out.WriteLine("Warning: " + condition);
                    break;
                case LogType.Exception:
                    Console.Error.WriteLine(condition + Environment.NewLine + stackTrace);
                    break;
                default:
                    Console.Error.WriteLine("Error: " + condition);
                    break;
            }
            Application.RaiseLogMessage(condition, stackTrace, type);
        }
    }
}
