// Stand-in for the Unity engine: the body parts that MatchTarget can carry.
namespace UnityEngine
{
    public enum AvatarTarget
    {
        RightHand
    }
}
