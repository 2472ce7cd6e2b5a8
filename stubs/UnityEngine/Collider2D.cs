// Stand-in for the Unity engine: Collider2D. Every collider here is a box or a circle,
// scaled by the lossy scale, with rotation ignored.
namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        [SerializeField] bool m_IsTrigger;

        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var body = t.gameObject.GetComponent<Rigidbody2D>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        // The shape in world space: its centre and half size, or for a circle its radius in half.x.
        internal abstract void Shape(out Vector2 center, out Vector2 half, out bool round);

        internal Vector2 Offset(Vector2 offset)
        {
            Vector3 s = transform.lossyScale;
            return new Vector2(transform.position.x + offset.x * s.x, transform.position.y + offset.y * s.y);
        }

        internal bool Contains(Vector2 p)
        {
            Shape(out Vector2 c, out Vector2 h, out bool round);
            if (round) return (p - c).magnitude <= h.x;
            return System.Math.Abs(p.x - c.x) <= h.x && System.Math.Abs(p.y - c.y) <= h.y;
        }

        internal bool Overlaps(Collider2D other)
        {
            Shape(out Vector2 c1, out Vector2 h1, out bool round1);
            other.Shape(out Vector2 c2, out Vector2 h2, out bool round2);
            if (round1 && round2) return (c1 - c2).magnitude < h1.x + h2.x;
            if (!round1 && !round2)
                return System.Math.Abs(c1.x - c2.x) < h1.x + h2.x && System.Math.Abs(c1.y - c2.y) < h1.y + h2.y;
            if (round1) { var t = c1; c1 = c2; c2 = t; var s = h1; h1 = h2; h2 = s; }
            var nearest = new Vector2(System.Math.Clamp(c2.x, c1.x - h1.x, c1.x + h1.x), System.Math.Clamp(c2.y, c1.y - h1.y, c1.y + h1.y));
            return (c2 - nearest).magnitude < h2.x;
        }

        /// <summary>
        /// Compares the shapes as they are at the moment of the call. Unity instead answers from
        /// the contacts found in the last physics update, so a collider moved since then reads
        /// differently there.
        /// </summary>
        public bool IsTouching(Collider2D collider)
        {
            return isActiveAndEnabled && collider.isActiveAndEnabled && Overlaps(collider);
        }
    }
}
