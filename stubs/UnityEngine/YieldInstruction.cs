// Stand-in for the Unity engine: UnityEngine.YieldInstruction, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
