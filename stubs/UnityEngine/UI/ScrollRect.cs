// Stand-in for the Unity engine: UnityEngine.UI.ScrollRect, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public Scrollbar horizontalScrollbar { get; set; }

        public float verticalNormalizedPosition { get; set; }
    }
}
