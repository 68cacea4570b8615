// Stand-in for the Unity engine: UnityEngine.Coroutine, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
    }
}
