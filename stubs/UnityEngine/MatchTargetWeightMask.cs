// Stand-in for the Unity engine: how much of a matched target counts.
namespace UnityEngine
{
    public struct MatchTargetWeightMask
    {
        public MatchTargetWeightMask(Vector3 positionXYZWeight, float rotationWeight)
        {
        }
    }
}
