// Stand-in for the Unity engine: game time, stepped by the engine's frames.
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// The frame step times timeScale.
        /// </summary>
        public static float deltaTime { get; internal set; }

        public static float time { get; internal set; }

        public static float timeScale = 1;
    }
}
