// Stand-in for the Unity engine: HideInInspector, an editor hint.
namespace UnityEngine
{
    public sealed class HideInInspector : System.Attribute
    {
    }
}
