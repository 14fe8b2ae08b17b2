// Stand-in for the Unity engine: a collider 1 wide and deep, sized by its height and center, that
// moves its object.
namespace UnityEngine
{
    public class CharacterController : Collider
    {
        public float height = 2;
        public Vector3 center;

        public Vector3 velocity { get; private set; }

        protected override Vector3 LocalCenter { get { return center; } }
        protected override Vector3 LocalSize { get { return new Vector3(1, height, 1); } }

        /// <summary>
        /// Moves the object by motion; no solid collisions stop it.
        /// </summary>
        public void Move(Vector3 motion)
        {
            if (!enabled)
            {
                return;
            }
            transform.position = transform.position + motion;
            velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
        }
    }
}
