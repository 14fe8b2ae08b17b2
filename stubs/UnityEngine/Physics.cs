// Stand-in for the Unity engine: rays against the scene's collider boxes.
using System;

namespace UnityEngine
{
    public static class Physics
    {
        static readonly bool[,] ignored = new bool[32, 32];

        /// <summary>
        /// The layer collision matrix of the project's settings: colliders on these two layers
        /// send each other no trigger messages.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;
        }

        internal static bool Ignored(Collider a, Collider b)
        {
            return ignored[a.gameObject.layer & 31, b.gameObject.layer & 31];
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        /// <summary>
        /// Hits the nearest box on the ray within the distance and mask, but not a box that the
        /// ray starts in.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            Vector3 d = direction.normalized;
            foreach (var c in Engine.Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                float enter = 0;
                float exit = maxDistance;
                Vector3 min = c.Min, max = c.Max;
                bool inside = true;
                for (int axis = 0; axis < 3 && enter <= exit; axis++)
                {
                    float o = Axis(origin, axis), v = Axis(d, axis), lo = Axis(min, axis), hi = Axis(max, axis);
                    inside &= o > lo && o < hi;
                    if (Math.Abs(v) < 1e-9f)
                    {
                        enter = o < lo || o > hi ? float.MaxValue : enter;
                        continue;
                    }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (!inside && enter <= exit && enter < hitInfo.distance)
                {
                    hitInfo.distance = enter;
                }
            }
            return hitInfo.distance <= maxDistance;
        }

        static float Axis(Vector3 v, int axis)
        {
            return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
        }
    }
}
