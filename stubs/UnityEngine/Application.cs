// Stand-in for the Unity engine: UnityEngine.Application, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Application
    {
        public static void OpenURL(string url)
        {
        }

        public static void Quit()
        {
        }

        public static NetworkReachability internetReachability { get; set; }

        public static bool runInBackground { get; set; }

        public static int targetFrameRate { get; set; }

        public static string version { get; set; }
    }
}
