// Stand-in for the Unity engine: scene loading through the scenes that the start registers.
namespace UnityEngine
{
    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        public static string loadedLevelName
        {
            get { return Engine.scenes[loadedLevel].Key; }
        }

        /// <summary>
        /// Loads the scene at the end of the frame.
        /// </summary>
        public static void LoadLevel(int index)
        {
            Engine.levelToLoad = index;
        }

        public static void LoadLevel(string name)
        {
            LoadLevel(Engine.scenes.FindIndex(s => s.Key == name));
        }

        public static void Quit()
        {
            Engine.quit = true;
        }
    }
}
