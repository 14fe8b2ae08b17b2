// Stand-in for the Unity engine: a camera; nothing is rendered here.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
    }
}
