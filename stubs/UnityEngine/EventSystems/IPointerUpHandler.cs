// Stand-in for the Unity engine: a UI element that is told when a press on it ends.
namespace UnityEngine.EventSystems
{
    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
