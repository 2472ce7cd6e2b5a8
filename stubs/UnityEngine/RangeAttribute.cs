// Stand-in for the Unity engine: RangeAttribute, an editor hint.
namespace UnityEngine
{
    public sealed class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max) { }
    }
}
