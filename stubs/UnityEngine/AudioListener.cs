// Stand-in for the Unity engine: the ears of the scene; no sound is played here.
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
    }
}
