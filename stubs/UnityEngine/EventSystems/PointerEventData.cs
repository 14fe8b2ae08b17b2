// Stand-in for the Unity engine: where the pointer is on the screen.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }
}
