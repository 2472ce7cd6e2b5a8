// Stand-in for the Unity engine: CircleCollider2D.
namespace UnityEngine
{
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        public Vector2 offset;

        internal override void Shape(out Vector2 center, out Vector2 half, out bool round)
        {
            Vector3 s = transform.lossyScale;
            center = Offset(offset);
            half = new Vector2(radius * System.Math.Max(System.Math.Abs(s.x), System.Math.Abs(s.y)), 0);
            round = true;
        }
    }
}
