// Stand-in for the Unity engine: UnityEngine.SelectionBaseAttribute, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class SelectionBaseAttribute : Attribute
    {
    }
}
