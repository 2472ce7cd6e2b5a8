// Stand-in for the Unity engine: UnityEngine.Object, the base of every engine object.
// A destroyed object compares equal to null, as in Unity.
namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal readonly int id = ++Engine.lastId;
        string objectName;

        /// <summary>
        /// No check for destruction here, whereas Unity throws when a destroyed object's name is
        /// read.
        /// </summary>
        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }

        public override int GetHashCode() { return id; }

        /// <summary>
        /// Gives only the name; Unity's ToString adds the type in parentheses after it.
        /// </summary>
        public override string ToString() { return name; }

        public static void Destroy(Object obj) { Engine.Destroy(obj); }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Instantiate(original, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Engine.Instantiate(original, position, rotation);
        }

        public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindObjectsOfType<T>(); }
    }
}
