// Stand-in for the Unity engine: WaitForEndOfFrame, a wait until the end of the frame.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
