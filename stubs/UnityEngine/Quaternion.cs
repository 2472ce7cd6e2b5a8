// Stand-in for the Unity engine: Quaternion. Rotations here are kept as Euler angles.
namespace UnityEngine
{
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity { get { return new Quaternion(); } }

        public static Quaternion Euler(Vector3 euler) { return new Quaternion { eulerAngles = euler }; }
    }
}
