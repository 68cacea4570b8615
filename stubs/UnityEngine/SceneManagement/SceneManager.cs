// Stand-in for the Unity engine: UnityEngine.SceneManagement.SceneManager, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return default(AsyncOperation);
        }
    }
}
