// Stand-in for the Unity engine: YieldInstruction, what a coroutine waits for.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
