// Stand-in for the New UI Widgets asset: UIWidgetsSamples.ListViewImagesItem, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UIWidgetsSamples
{
    public class ListViewImagesItem
    {
        public string Url;

        public float Height;
    }
}
