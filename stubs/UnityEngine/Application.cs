// Stand-in for the Unity engine (UnityEngine): Application, Screen and SleepTimeout.
namespace UnityEngine
{
    public enum LogType { Error, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static int targetFrameRate { get; set; } = 30;

        /// <summary>Obsolete in Unity: the name of the last scene loaded (not additively).</summary>
        public static string loadedLevelName { get; internal set; }

        /// <summary>Obsolete in Unity: loads a scene on top of the current one.</summary>
        public static void LoadLevelAdditive(string name) { EngineHost.LoadScene(name, true); }

        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        internal static void ClearLogHandlers() { logMessageReceived = null; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 640;

        public static int height { get; private set; } = 1136;

        public static int sleepTimeout { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate = 0)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
    }
}
