// Stand-in for the Unity engine: UnityEngine.AsyncOperation, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool allowSceneActivation { get; set; }
    }
}
