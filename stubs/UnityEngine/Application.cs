// Stand-in for the Unity engine: UnityEngine.Application, as this project calls it.
using System;
using System.IO;

namespace UnityEngine
{
    public sealed class Application
    {
        private static string s_DataPath;

        private static string s_PersistentDataPath;

        private static NetworkReachability s_InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        // The Assets folder, where Scenes/ and Resources/ hold the descriptions; the host and tests set it.
        public static string dataPath
        {
            get { return s_DataPath ?? Path.Combine(Directory.GetCurrentDirectory(), "Assets"); }
            set { s_DataPath = value; }
        }

        // Where PlayerPrefs are kept; the host and tests may set it.
        public static string persistentDataPath
        {
            get { return s_PersistentDataPath ?? Path.Combine(Path.GetTempPath(), "UnityStandIn", "PersistentData"); }
            set { s_PersistentDataPath = value; }
        }

        public static string version
        {
            get { return "1.0"; }
        }

        public static void OpenURL(string url)
        {
            Debug.Print("OpenURL: " + url);
        }

        public static void Quit()
        {
            Debug.Print("Application.Quit");
            Engine.s_QuitRequested = true;
        }

        public static NetworkReachability internetReachability
        {
            get { return s_InternetReachability; }
            set { s_InternetReachability = value; }
        }

        public static bool runInBackground { get; set; }

        public static int targetFrameRate { get; set; } = -1;
    }
}
