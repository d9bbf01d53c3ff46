// Stand-in for the Unity engine: UnityEngine.Debug. Messages go to the console and raise
// Application.logMessageReceived(condition, stackTrace, type), as Unity's player does.
using System;
using System.Diagnostics;

namespace UnityEngine
{
    public static class Debug
    {
        static readonly object gate = new object();

        /// <summary>A development build: logging is on.</summary>
        public static bool isDebugBuild => true;

        public static void Log(object message) => Write(LogType.Log, message);

        public static void LogWarning(object message) => Write(LogType.Warning, message);

        public static void LogError(object message) => Write(LogType.Error, message);

        public static void LogException(Exception exception)
        {
            if (exception == null) { Write(LogType.Exception, "Exception: (null)"); return; }
            string condition = exception.GetType().Name + ": " + exception.Message;
            Emit(LogType.Exception, condition, exception.StackTrace ?? string.Empty);
        }

        /// <summary>Draws a line in the scene view: there is no view here, so nothing is drawn.</summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }

        /// <summary>Draws a ray in the scene view: there is no view here, so nothing is drawn.</summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }

        /// <summary>Pauses the editor; there is no editor here, so the game goes on.</summary>
        public static void Break() { }

        static void Write(LogType type, object message)
        {
            string condition = message == null ? "Null" : message.ToString();
            // Skip Write and the public Log* frame: the trace starts at the caller.
            Emit(type, condition, new StackTrace(2, false).ToString());
        }

        static void Emit(LogType type, string condition, string stackTrace)
        {
            lock (gate)
            {
                if (type == LogType.Log)
                    Console.Out.WriteLine(condition);
                else
                    Console.Error.WriteLine(Prefix(type) + condition);
            }
            Application.RaiseLog(condition, stackTrace, type);
        }

        static string Prefix(LogType type)
        {
            switch (type)
            {
                case LogType.Warning: return "Warning: ";
                case LogType.Exception: return "Exception: ";
                default: return "Error: ";
            }
        }
    }
}
