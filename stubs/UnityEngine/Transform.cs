// Stand-in for the Unity engine: UnityEngine.Transform, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        public Vector3 position { get; set; }

        public Vector3 localPosition { get; set; }

        public Vector3 eulerAngles { get; set; }

        public Vector3 localScale { get; set; }

        public Vector3 lossyScale { get; set; }

        public Transform parent { get; set; }

        public Transform root { get; set; }

        public void SetParent(Transform parent)
        {
        }

        public Transform GetChild(int index)
        {
            return default(Transform);
        }

        public IEnumerator GetEnumerator()
        {
            yield break;
        }
    }
}
