// Stand-in for the Unity engine: what the engine itself does, driven by the start. It keeps the
// loaded scene's objects, loads the scenes that the start registers and plays frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float due;
        }

        public const float FrameStep = 1f / 30;
        public static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        public static bool quit;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static int levelToLoad = -1;
        internal static int frameCount;
        internal static bool loading;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static void Register(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        /// <summary>
        /// Takes a template out of the scene: nothing updates or finds it, Instantiate copies it.
        /// </summary>
        public static T Prefab<T>(T template) where T : Component
        {
            foreach (var g in template.gameObject.Tree())
            {
                objects.Remove(g);
            }
            return template;
        }

        public static void Press(KeyCode key)
        {
            Input.pressed.Add(key);
        }

        /// <summary>
        /// Unloads the scene and builds the one at index; its active objects then wake.
        /// </summary>
        public static void Load(int index)
        {
            foreach (var g in objects.ToList())
            {
                DestroyNow(g);
            }
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            touching.Clear();
            levelToLoad = -1;
            Application.loadedLevel = index;
            loading = true;
            scenes[index].Value();
            loading = false;
            foreach (var g in objects.Where(g => g.transform.parent == null).ToList())
            {
                Activate(g);
            }
        }

        /// <summary>
        /// Awake and OnEnable for the scripts of an object that became active.
        /// </summary>
        internal static void Activate(GameObject root)
        {
            if (loading || !objects.Contains(root))
            {
                return;
            }
            foreach (var b in root.Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                if (b.enabled)
                {
                    Send(b, "OnEnable");
                }
            }
        }

        internal static void Send(Component target, string message, params object[] args)
        {
            var key = (target.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (Type t = target.GetType(); t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, args.Select(a => a.GetType()).ToArray(), null);
                }
                messages[key] = method;
            }
            try
            {
                method?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // The engine logs a script's exception and plays on.
                Console.Error.WriteLine(e.InnerException);
            }
        }

        static List<MonoBehaviour> Scripts()
        {
            return objects.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(Live).ToList();
        }

        static bool Live(MonoBehaviour b)
        {
            return b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;
        }

        internal static IEnumerable<Collider> Colliders()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .OfType<Collider>().Where(c => c.enabled && !c.destroyed);
        }

        /// <summary>
        /// Plays one frame of 1/30 s of game time.
        /// </summary>
        public static void Frame()
        {
            frameCount++;
            // Each frame advances game time by a fixed 1/30 s scaled by timeScale, unlike Unity,
            // where deltaTime follows the real length of the frame.
            Time.deltaTime = FrameStep * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.down = Input.pressed;
            Input.pressed = new HashSet<KeyCode>();

            var scripts = Scripts();
            foreach (var b in scripts.Where(b => !b.started && Live(b)))
            {
                b.started = true;
                Send(b, "Start");
            }
            if (Time.timeScale > 0)
            {
                // FixedUpdate runs once per frame here while timeScale is above zero, while Unity
                // runs it zero or more times per frame on its own fixed step.
                scripts.Where(Live).ToList().ForEach(b => Send(b, "FixedUpdate"));
            }
            scripts.Where(Live).ToList().ForEach(b => Send(b, "Update"));
            foreach (var c in coroutines.ToList())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(c);
                }
                else if (c.Ready)
                {
                    c.Step();
                }
            }
            foreach (var i in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(i);
                if (!i.target.destroyed)
                {
                    Send(i.target, i.method);
                }
            }
            scripts.Where(Live).ToList().ForEach(b => Send(b, "LateUpdate"));
            // Trigger messages come after LateUpdate in this stub, while Unity sends them in its
            // physics step, before Update.
            Triggers();
            coroutines.Where(c => c.Waiting is WaitForEndOfFrame).ToList().ForEach(c => c.Step());

            foreach (var o in destroyQueue.ToList())
            {
                DestroyNow(o);
            }
            destroyQueue.Clear();
            if (levelToLoad >= 0)
            {
                Load(levelToLoad);
            }
        }

        /// <summary>
        /// Sends OnTriggerEnter and OnTriggerExit for trigger boxes that started or stopped
        /// overlapping a collider of a moving body (an object with a CharacterController).
        /// </summary>
        static void Triggers()
        {
            var all = Colliders().ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (var a in all.Where(c => Root(c).GetComponent<CharacterController>() != null))
            {
                foreach (var b in all.Where(b => Root(b) != Root(a) && (a.isTrigger || b.isTrigger) && !Physics.Ignored(a, b) && a.Overlaps(b)))
                {
                    if (!now.Contains((b, a)))
                    {
                        now.Add((a, b));
                    }
                }
            }
            // OnTriggerStay is never sent here, unlike Unity, which sends it for as long as a pair
            // keeps overlapping.
            foreach (var (a, b) in now.Where(p => !touching.Contains(p) && !touching.Contains((p.Item2, p.Item1))))
            {
                Message(a, b, "OnTriggerEnter");
            }
            foreach (var (a, b) in touching.Where(p => !now.Contains(p) && !now.Contains((p.Item2, p.Item1))))
            {
                if (all.Contains(a) && all.Contains(b))
                {
                    Message(a, b, "OnTriggerExit");
                }
            }
            touching = now;
        }

        static GameObject Root(Component c)
        {
            Transform t = c.transform;
            while (t.parent != null)
            {
                t = t.parent;
            }
            return t.gameObject;
        }

        static void Message(Collider a, Collider b, string message)
        {
            foreach (var s in a.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Send(s, message, b);
            }
            foreach (var s in b.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Send(s, message, a);
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            var g = o as GameObject;
            var parts = g is null ? new List<Object> { o } : g.Tree().SelectMany(x => x.components.Prepend<Object>(x)).ToList();
            foreach (var p in parts)
            {
                if (p is MonoBehaviour b && b.awoken)
                {
                    // Only OnDestroy is sent here, while Unity first sends OnDisable to scripts
                    // that are enabled and active.
                    Send(b, "OnDestroy");
                }
                p.destroyed = true;
            }
            if (g is object)
            {
                g.transform.SetParent(null, false);
                objects.RemoveAll(x => x.destroyed);
            }
            else
            {
                ((Component)o).gameObject.components.Remove((Component)o);
            }
        }
    }
}
