// Stand-in for the Unity engine: a coroutine waits this long in game time.
namespace UnityEngine
{
    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
