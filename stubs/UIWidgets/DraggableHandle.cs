// Stand-in for the New UI Widgets asset: UIWidgets.DraggableHandle, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UIWidgets
{
    public class DraggableHandle : MonoBehaviour
    {
    }
}
