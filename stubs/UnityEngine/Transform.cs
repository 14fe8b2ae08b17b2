// Stand-in for the Unity engine: position, rotation and scale in a parent-child hierarchy.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; internal set; }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            return position + rotation * Vector3.Scale(lossyScale, p);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
        }

        /// <summary>
        /// Moves this transform under another; by default it keeps its place in the world.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            if (parent != null)
            {
                parent.children.Remove(this);
            }
            parent = newParent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
            // Only position and rotation are restored; Unity also adjusts localScale to keep the
            // world scale, but this stub leaves localScale as it was.
            if (worldPositionStays)
            {
                position = p;
                rotation = r;
            }
        }

        public void Rotate(float x, float y, float z)
        {
            localRotation = localRotation * Quaternion.Euler(x, y, z);
        }
    }
}
