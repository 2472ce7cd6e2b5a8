// Stand-in for the Unity engine: BoxCollider2D.
namespace UnityEngine
{
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        internal override void Shape(out Vector2 center, out Vector2 half, out bool round)
        {
            Vector3 s = transform.lossyScale;
            center = Offset(offset);
            // Stays axis-aligned whatever the rotation, unlike Unity.
            half = new Vector2(System.Math.Abs(size.x * s.x) / 2, System.Math.Abs(size.y * s.y) / 2);
            round = false;
        }
    }
}
