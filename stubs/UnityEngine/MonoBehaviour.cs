// Stand-in for the Unity engine: UnityEngine.MonoBehaviour, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return default(Coroutine);
        }
    }
}
