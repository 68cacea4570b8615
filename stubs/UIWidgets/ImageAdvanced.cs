// Stand-in for the New UI Widgets asset: UIWidgets.ImageAdvanced, as this project calls it.
using UnityEngine.UI;

namespace UIWidgets
{
    public class ImageAdvanced : Image
    {
    }
}
