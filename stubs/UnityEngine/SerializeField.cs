// Stand-in for the Unity engine: SerializeField, a private field that is saved and copied by Instantiate.
namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class SerializeField : System.Attribute
    {
    }
}
