// Stand-in for the Unity engine: PropertyAttribute, the base of the editor's field attributes.
namespace UnityEngine
{
    public abstract class PropertyAttribute : System.Attribute
    {
    }
}
