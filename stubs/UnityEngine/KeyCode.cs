// Stand-in for the Unity engine: the keys that the game reads.
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape,
        P,
        Q
    }
}
