// Stand-in for the Facebook SDK for Unity: Facebook.Unity.FB, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public sealed class FB
    {
        public static bool IsInitialized { get; set; }

        public static bool IsLoggedIn { get; set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
        }

        public static void ActivateApp()
        {
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
        }
    }
}
