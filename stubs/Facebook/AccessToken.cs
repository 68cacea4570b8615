// Stand-in for the Facebook SDK for Unity: Facebook.Unity.AccessToken, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; set; }

        public string UserId { get; set; }

        public IEnumerable<string> Permissions { get; set; }
    }
}
