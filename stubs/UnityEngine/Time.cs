// Stand-in for the Unity engine: Time. Each frame of the host lasts 1/60 s of game time.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return Engine.FrameTime; } }
        public static float time { get { return Engine.time; } }
    }
}
