// Stand-in for the Unity engine (UnityEngine): Debug, writing "[log] ..." lines to EngineHost.Output.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Always true here; in Unity it is false in non-development player builds.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message) { Write("log", LogType.Log, message, ""); }

        public static void Log(object message, Object context) { Log(message); }

        public static void LogWarning(object message) { Write("warning", LogType.Warning, message, ""); }

        public static void LogWarning(object message, Object context) { LogWarning(message); }

        public static void LogError(object message) { Write("error", LogType.Error, message, ""); }

        public static void LogError(object message, Object context) { LogError(message); }

        public static void LogException(Exception exception)
        {
            Write("exception", LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }

        /// <summary>
        /// Empty here; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }

        static void Write(string tag, LogType type, object message, string stackTrace)
        {
            var text = message == null ? "Null" : message.ToString();
            EngineHost.Output.WriteLine("[" + tag + "] " + text);
            Application.Raise(text, stackTrace, type);
        }
    }
}
