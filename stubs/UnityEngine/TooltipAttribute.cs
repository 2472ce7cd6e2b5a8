// Stand-in for the Unity engine: TooltipAttribute, an editor hint.
namespace UnityEngine
{
    public sealed class TooltipAttribute : PropertyAttribute
    {
        public TooltipAttribute(string tooltip) { }
    }
}
