// Stand-in for the Unity engine: keys pressed by the start, seen in the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }
    }
}
