// Stand-in for the Unity engine: UnityEngine.Events.UnityAction, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
