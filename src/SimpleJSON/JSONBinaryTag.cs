#if (UNITY_WP8 ||  UNITY_WINRT)&& !UNITY_EDITOR
#define USE_FileIO
#endif
using UnityEngine;
#if USE_FileIO
#endif
namespace SimpleJSON
{
    public enum JSONBinaryTag
    {
        Array = 1,
        Class = 2,
        Value = 3,
        IntValue = 4,
        DoubleValue = 5,
        BoolValue = 6,
        FloatValue = 7,
    }
}
