// Stand-in for the Unity engine: a running coroutine and what it waits for (null for a frame,
// WaitForSeconds in game time, WaitForEndOfFrame, a WWW until it is done).
using System.Collections;

namespace UnityEngine
{
    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        private int frame;
        private float until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal object Waiting
        {
            get { return routine.Current; }
        }

        internal bool Ready
        {
            get
            {
                // A WWW is waited for here, so that its request ends within the frame that polls it.
                bool done = !(Waiting is WWW www) || www.text != null;
                return done && frame < Engine.frameCount && Time.time >= until && !(Waiting is WaitForEndOfFrame);
            }
        }

        internal void Step()
        {
            Engine.coroutines.Remove(this);
            if (!routine.MoveNext())
            {
                return;
            }
            frame = Engine.frameCount;
            until = Waiting is WaitForSeconds w ? Time.time + w.seconds : 0;
            Engine.coroutines.Add(this);
        }
    }
}
