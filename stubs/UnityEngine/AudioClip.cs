// Stand-in for the Unity engine: UnityEngine.AudioClip, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
    }
}
