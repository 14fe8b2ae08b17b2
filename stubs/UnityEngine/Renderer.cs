// Stand-in for the Unity engine: what draws an object; nothing is drawn here.
namespace UnityEngine
{
    public class Renderer : Behaviour
    {
    }
}
