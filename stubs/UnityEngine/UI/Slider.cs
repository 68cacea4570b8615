// Stand-in for the Unity engine: UnityEngine.UI.Slider, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        public float maxValue { get; set; }

        public float value { get; set; }
    }
}
