// Stand-in for the Unity engine: UnityEngine.Debug, as this project calls it.
using System;

namespace UnityEngine
{
    // One line to standard output a message; any thread may log.
    public sealed class Debug
    {
        private static readonly object s_Lock = new object();

        public static void Log(object message)
        {
            Print(message == null ? "Null" : message.ToString());
        }

        // The engine's own lines (scene loads, errors) go the same way.
        internal static void Print(string line)
        {
            lock (s_Lock)
            {
                Console.WriteLine(line);
            }
        }

        // Details (stack traces) go to standard error.
        internal static void PrintDetail(string text)
        {
            lock (s_Lock)
            {
                Console.Error.WriteLine(text);
            }
        }
    }
}
