// Stand-in for the Unity engine: a screen of a fixed size.
namespace UnityEngine
{
    public static class Screen
    {
        public static int height
        {
            get { return 1920; }
        }
    }
}
