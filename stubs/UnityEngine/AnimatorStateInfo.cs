// Stand-in for the Unity engine: the state that an animator is in.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly string fullPath;

        internal AnimatorStateInfo(string fullPath)
        {
            this.fullPath = fullPath;
        }

        public bool IsName(string name)
        {
            return name == fullPath;
        }
    }
}
