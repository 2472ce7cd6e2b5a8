// Stand-in for the Unity engine: Animator. Nothing is animated.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public void Play(string stateName, int layer = -1) { }
    }
}
