// Stand-in for the Unity engine: a UI button; the start presses it by calling its method.
namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}
