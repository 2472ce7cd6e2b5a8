// Stand-in for the Unity engine: Collision2D, what OnCollisionEnter2D receives.
namespace UnityEngine
{
    public class Collision2D
    {
        public Collider2D collider { get; }

        internal Collision2D(Collider2D collider) { this.collider = collider; }
    }
}
