// Stand-in for the Unity engine: where a ray hit.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public float distance;
    }
}
