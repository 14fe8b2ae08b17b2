// Stand-in for the Unity engine: the transform of a UI object; showing or hiding one prints a line.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
    }
}
