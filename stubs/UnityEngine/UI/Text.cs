// Stand-in for the Unity engine: a UI label; the console is the screen, so new text prints a line.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        private string shown = string.Empty;

        public string text
        {
            get { return shown; }
            set
            {
                if (value != shown)
                {
                    shown = value;
                    Debug.Log(name + ": " + value);
                }
            }
        }
    }
}
