// Stand-in for the Unity engine: UnityEngine.Events.UnityEventBase, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Events
{
    public abstract class UnityEventBase
    {
    }
}
