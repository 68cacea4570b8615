// Stand-in for the New UI Widgets asset: UIWidgets.Draggable, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UIWidgets
{
    public class Draggable : MonoBehaviour
    {
    }
}
