// Stand-in for the Unity engine: a coroutine waits until the end of the frame.
namespace UnityEngine
{
    public class WaitForEndOfFrame
    {
    }
}
