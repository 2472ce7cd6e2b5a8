// Stand-in for the Unity engine: Rigidbody2D. A simulated body that is not kinematic falls
// under Physics2D.gravity; there is no other response to contacts.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public bool simulated = true;
        public bool isKinematic;
        public float gravityScale = 1;
        public Vector2 velocity;
    }
}
