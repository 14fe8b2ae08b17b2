// Stand-in for the Unity engine: a rotation, with the operations that the scripts use.
using System;

namespace UnityEngine
{
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        static Quaternion AxisAngle(Vector3 axis, float degrees)
        {
            float half = degrees * Mathf.Deg2Rad / 2;
            Vector3 a = axis.normalized * (float)Math.Sin(half);
            return new Quaternion(a.x, a.y, a.z, (float)Math.Cos(half));
        }

        /// <summary>
        /// Rotates about z, then x, then y, as Unity does.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            return AxisAngle(Vector3.up, y) * AxisAngle(Vector3.right, x) * AxisAngle(Vector3.forward, z);
        }

        public static Quaternion Inverse(Quaternion q)
        {
            return new Quaternion(-q.x, -q.y, -q.z, q.w);
        }

        /// <summary>
        /// The rotation from one direction to another; none for directions on one line.
        /// </summary>
        public static Quaternion FromToRotation(Vector3 from, Vector3 to)
        {
            Vector3 axis = Vector3.Cross(from, to);
            float cos = Mathf.Clamp(Vector3.Dot(from.normalized, to.normalized), -1, 1);
            // Opposite directions also give a zero cross product, so this stub returns identity
            // where Unity returns a half turn about a perpendicular axis.
            return axis.magnitude < 1e-6f ? identity : AxisAngle(axis, (float)Math.Acos(cos) * Mathf.Rad2Deg);
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp(t, 0, 1);
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (dot < 0)
            {
                dot = -dot;
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            }
            float wa = 1 - t;
            float wb = t;
            if (dot < 0.9995f)
            {
                float angle = (float)Math.Acos(dot);
                float sin = (float)Math.Sin(angle);
                wa = (float)Math.Sin((1 - t) * angle) / sin;
                wb = (float)Math.Sin(t * angle) / sin;
            }
            var q = new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
            float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            Vector3 t = 2 * Vector3.Cross(u, v);
            return v + q.w * t + Vector3.Cross(u, t);
        }
    }
}
