// Stand-in for the Unity engine: Application, for the log that hosts listen to.
namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static void Log(string text)
        {
            if (logMessageReceived != null) logMessageReceived(text, "", LogType.Log);
        }

        internal static void Reset() { logMessageReceived = null; }
    }
}
