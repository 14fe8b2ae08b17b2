// Stand-in for the Unity engine: the primitive shapes that CreatePrimitive makes.
namespace UnityEngine
{
    public enum PrimitiveType
    {
        Cube
    }
}
