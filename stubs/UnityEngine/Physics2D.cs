// Stand-in for the Unity engine: Physics2D. A ray of direction zero hits the collider under the point,
// the same one the mouse would (layer 2 "Ignore Raycast" left out, the smallest z first, then the newest).
namespace UnityEngine
{
    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return new RaycastHit2D { collider = Engine.ColliderAt(origin) };
        }
    }
}
