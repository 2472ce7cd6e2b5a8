// Stand-in for the Unity engine: Transform. World position = parent's world position +
// parent's lossy scale x local position; rotation is kept per object and does not move children.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        Vector3 euler;

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
            set { localPosition = parentTransform == null ? value : Divide(value - parentTransform.position, parentTransform.lossyScale); }
        }

        public Vector3 lossyScale
        {
            // A plain per-axis product of scales, whereas Unity's lossyScale also folds in the
            // parents' rotations.
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Vector3 eulerAngles
        {
            get { return new Vector3(Normal(euler.x), Normal(euler.y), Normal(euler.z)); }
            set { euler = value; }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(eulerAngles); }
            set { euler = value.eulerAngles; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            if (parentTransform != null) parentTransform.children.RemoveAll(t => ReferenceEquals(t, this));
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            // Only the world position is kept; Unity also adjusts local rotation and scale so that
            // the world rotation and scale stay too.
            if (worldPositionStays) position = world;
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        static float Normal(float angle)
        {
            float a = angle % 360f;
            if (a < 0) a += 360f;
            return a >= 360f ? 0 : a;
        }

        static float Divide(float v, float s) { return s == 0 ? 0 : v / s; }

        static Vector3 Divide(Vector3 v, Vector3 s)
        {
            return new Vector3(Divide(v.x, s.x), Divide(v.y, s.y), Divide(v.z, s.z));
        }
    }
}
