// Stand-in for the Unity engine: a mask of layers, and the project's layer names.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        /// <summary>
        /// The layer names of the project's settings; unnamed layers are null.
        /// </summary>
        public static readonly string[] names = new string[32];

        public int value;

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(names, layerName);
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }
    }
}
