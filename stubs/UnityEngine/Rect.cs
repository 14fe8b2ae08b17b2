// Stand-in for the Unity engine: a rectangle, such as a camera's viewport; nothing reads it.
namespace UnityEngine
{
    public struct Rect
    {
        public Rect(float x, float y, float width, float height)
        {
        }
    }
}
