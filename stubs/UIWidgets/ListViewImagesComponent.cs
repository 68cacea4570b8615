// Stand-in for the New UI Widgets asset: UIWidgetsSamples.ListViewImagesComponent, as this project calls it.
using UnityEngine;
using UnityEngine.UI;

namespace UIWidgetsSamples
{
    public class ListViewImagesComponent : MonoBehaviour
    {
        public Image Image;

        // The asset would download the picture at item.Url into Image; nothing is shown here, so nothing is
        // fetched.
        public void SetData(ListViewImagesItem item)
        {
        }
    }
}
