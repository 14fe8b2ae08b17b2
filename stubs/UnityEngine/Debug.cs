// Stand-in for the Unity engine: the log is the console.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void Log(object message, Object context)
        {
            Log(message);
        }
    }
}
