// Stand-in for the Unity engine: UnityEngine.WWW, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class WWW
    {
        public WWW(string url)
        {
        }

        public bool isDone { get; set; }

        public string error { get; set; }

        public string text { get; set; }

        public Texture2D texture { get; set; }
    }
}
