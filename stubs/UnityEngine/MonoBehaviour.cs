// Stand-in for the Unity engine: a script; the engine calls its messages by name (Awake, OnEnable,
// Start, Update, LateUpdate, FixedUpdate, OnTriggerEnter, OnTriggerExit, OnDestroy).
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// Runs the routine at once up to its first yield; the engine resumes it each frame.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(this, routine);
            c.Step();
            return c;
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, due = Time.time + time });
        }

        public bool IsInvoking(string methodName)
        {
            return Engine.invokes.Exists(i => i.target == this && i.method == methodName);
        }
    }
}
