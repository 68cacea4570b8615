// Stand-in for the Unity engine: UnityEngine.Component, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; set; }

        public Transform transform { get; set; }

        public T GetComponent<T>()
        {
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            return default(T);
        }
    }
}
