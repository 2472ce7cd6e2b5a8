// Stand-in for the Unity engine: PolygonCollider2D, taken as the box around its points.
namespace UnityEngine
{
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

        /// <summary>
        /// A point in a concave notch still hits here, unlike Unity, which tests the real outline.
        /// </summary>
        internal override void Shape(out Vector2 center, out Vector2 half, out bool round)
        {
            float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
            foreach (var p in points)
            {
                minX = System.Math.Min(minX, p.x); maxX = System.Math.Max(maxX, p.x);
                minY = System.Math.Min(minY, p.y); maxY = System.Math.Max(maxY, p.y);
            }
            Vector3 s = transform.lossyScale;
            center = Offset(new Vector2((minX + maxX) / 2, (minY + maxY) / 2));
            half = new Vector2(System.Math.Abs((maxX - minX) * s.x) / 2, System.Math.Abs((maxY - minY) * s.y) / 2);
            round = false;
        }
    }
}
