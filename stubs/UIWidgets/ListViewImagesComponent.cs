// Stand-in for the New UI Widgets asset: UIWidgetsSamples.ListViewImagesComponent, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UIWidgetsSamples
{
    public class ListViewImagesComponent : MonoBehaviour
    {
        public Image Image;

        public void SetData(ListViewImagesItem item)
        {
        }
    }
}
