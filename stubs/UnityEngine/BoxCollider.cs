// Stand-in for the Unity engine: a box collider with its center and size.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        protected override Vector3 LocalCenter { get { return center; } }
        protected override Vector3 LocalSize { get { return size; } }
    }
}
