// Stand-in for the New UI Widgets asset: UIWidgetsSamples.ListViewImagesItem, as this project calls it.

namespace UIWidgetsSamples
{
    public class ListViewImagesItem
    {
        public string Url;

        public float Height;
    }
}
