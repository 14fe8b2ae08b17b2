// Stand-in for the Unity engine: a UI element that is told when a press begins on it.
namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
