// Stand-in for the Unity engine: Debug.Log, to the console and to Application.logMessageReceived.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            string text = message == null ? "Null" : message.ToString();
            System.Console.WriteLine(text);
            Application.Log(text);
        }
    }
}
