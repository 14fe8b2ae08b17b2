// Stand-in for the Unity engine: a scene object with its components and children.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public int layer;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            SetTransform(new Transform());
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public Transform transform { get; private set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        internal Transform SetTransform(Transform t)
        {
            if (transform != null)
            {
                components.Remove(transform);
                t.parent = transform.parent;
                if (t.parent != null)
                {
                    t.parent.children[t.parent.children.IndexOf(transform)] = t;
                }
                t.children.AddRange(transform.children);
                t.children.ForEach(c => c.parent = t);
            }
            transform = t;
            components.Insert(0, t);
            t.gameObject = this;
            return t;
        }

        internal Component Attach(Component c)
        {
            components.Add(c);
            c.gameObject = this;
            return c;
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeSelf = value;
            if (transform is RectTransform && !Engine.loading && Engine.objects.Contains(this))
            {
                // Unity logs nothing on SetActive, while this stub prints UI objects shown or
                // hidden, since the console stands for the screen.
                Debug.Log("[" + name + (value ? " shown]" : " hidden]"));
            }
            // No OnDisable is sent when an object leaves the hierarchy here, unlike Unity, which
            // sends it to the enabled scripts of the object and of its children.
            if (!was && activeInHierarchy)
            {
                Engine.Activate(this);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            if (c is Transform t)
            {
                SetTransform(t);
            }
            else
            {
                Attach(c);
            }
            if (activeInHierarchy)
            {
                Engine.Activate(this);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return Tree().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.Where(c => !c.destroyed).OfType<T>()).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default(T);
        }

        internal IEnumerable<GameObject> Tree()
        {
            return transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            // Every primitive gets a box collider here, while Unity gives spheres and capsules
            // their own collider shapes.
            go.AddComponent<BoxCollider>();
            go.AddComponent<Renderer>();
            return go;
        }
    }
}
