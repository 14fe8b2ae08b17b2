// Stand-in for the Unity engine: the base of every engine object, with Unity's null semantics,
// Instantiate, Destroy and the scene-wide finds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        static bool Alive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return Alive(o);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static void Destroy(Object obj)
        {
            Engine.destroyQueue.Add(obj);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().ToArray();
        }

        /// <summary>
        /// Copies the original's GameObject with its children and components: public fields are
        /// copied, lists and arrays too, references into the copied hierarchy point at the copies,
        /// private fields start fresh.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            copy.transform.localPosition = source.transform.position;
            copy.transform.localRotation = source.transform.rotation;
            Engine.Activate(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            copy.layer = source.layer;
            copy.activeSelf = source.activeSelf;
            map[source] = copy;
            foreach (var c in source.components)
            {
                map[c] = c is Transform ? copy.SetTransform((Transform)Activator.CreateInstance(c.GetType()))
                    : copy.Attach((Component)Activator.CreateInstance(c.GetType()));
            }
            copy.transform.SetParent(parent, false);
            foreach (var child in source.transform.children)
            {
                CloneTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            // Only public instance fields are copied. Unity also copies private fields marked
            // SerializeField and skips public ones marked NonSerialized; this stub leaves the
            // former fresh and copies the latter.
            foreach (var f in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out var mapped))
            {
                return mapped;
            }
            if (value is Array array)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            // Any other reference, such as a plain class or a dictionary, is shared with the
            // original here, while Unity copies serializable classes by value and leaves
            // unserialized ones as a new instance starts them.
            return value;
        }
    }
}
