// Stand-in for the Unity engine: UnityEngine.GameObject, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        public GameObject(string name)
        {
        }

        public Transform transform { get; set; }

        public bool activeSelf { get; set; }

        public void SetActive(bool value)
        {
        }

        public T GetComponent<T>()
        {
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return default(T);
        }
    }
}
