// Stand-in for the Unity engine: Collision2D, what OnCollisionEnter2D receives.
namespace UnityEngine
{
    public class Collision2D
    {
        public Collider2D collider { get; }
        public Collider2D otherCollider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }

        internal Collision2D(Collider2D collider, Collider2D otherCollider)
        {
            this.collider = collider;
            this.otherCollider = otherCollider;
        }
    }
}
