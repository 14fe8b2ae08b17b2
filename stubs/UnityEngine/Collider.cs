// Stand-in for the Unity engine: a collider is a box aligned to the world's axes.
using System;

namespace UnityEngine
{
    public abstract class Collider : Behaviour
    {
        public bool isTrigger;

        protected abstract Vector3 LocalCenter { get; }
        protected abstract Vector3 LocalSize { get; }

        internal Vector3 Min
        {
            get { return transform.TransformPoint(LocalCenter) - Extents; }
        }

        internal Vector3 Max
        {
            get { return transform.TransformPoint(LocalCenter) + Extents; }
        }

        Vector3 Extents
        {
            get
            {
                Vector3 s = transform.rotation * Vector3.Scale(transform.lossyScale, LocalSize);
                return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2;
            }
        }

        /// <summary>
        /// Unity tests the real oriented shapes; this stub compares world-axis boxes only.
        /// </summary>
        internal bool Overlaps(Collider other)
        {
            Vector3 a = Min, b = Max, c = other.Min, d = other.Max;
            return a.x < d.x && c.x < b.x && a.y < d.y && c.y < b.y && a.z < d.z && c.z < b.z;
        }
    }
}
