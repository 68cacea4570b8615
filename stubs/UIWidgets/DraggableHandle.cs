// Stand-in for the New UI Widgets asset: UIWidgets.DraggableHandle, as this project calls it.
using UnityEngine;

namespace UIWidgets
{
    public class DraggableHandle : MonoBehaviour
    {
    }
}
